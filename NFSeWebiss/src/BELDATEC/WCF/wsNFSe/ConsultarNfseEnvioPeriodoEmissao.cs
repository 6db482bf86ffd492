/*
 * Emission period nested inside ConsultarNfseEnvio, with no named schema type of its own.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.abrasf.org.br/nfse")]
    public class ConsultarNfseEnvioPeriodoEmissao {
        
        /// <summary>
        /// DataType date writes only yyyy-MM-dd, so any time of day is dropped; being value types,
        /// both dates are always written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataInicial { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataFinal { get; set; }
    }
}
