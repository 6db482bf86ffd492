namespace NFSeWebiss.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www1.webiss.com.br/RJTeresopolis_wsNFSe_homolog/NfseServices.svc")]
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string NFSeWebiss_wsNFSe_NfseServices {
            get {
                return ((string)(this["NFSeWebiss_wsNFSe_NfseServices"]));
            }
        }
    }
}
