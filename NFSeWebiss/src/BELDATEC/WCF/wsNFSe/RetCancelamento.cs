using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.abrasf.org.br/nfse")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.abrasf.org.br/nfse", IsNullable=false)]
    public class RetCancelamento {
        
        private tcCancelamentoNfse[] nfseCancelamentoField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NfseCancelamento")]
        public tcCancelamentoNfse[] NfseCancelamento {
            get {
                return this.nfseCancelamentoField;
            }
            set {
                this.nfseCancelamentoField = value;
            }
        }
    }
}
