using System;
using System.Xml.Serialization;
namespace NfseEasy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Cabecalho
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Versao;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string versaoDados;
    }
}
