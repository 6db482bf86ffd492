/*
 * Identifies an RPS by Numero, Serie and Tipo, as used in tcInfRps and ConsultarNfseRpsEnvio.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcIdentificacaoRps {
        
        public string Numero { get; set; }
        
        public string Serie { get; set; }
        
        /// <summary>
        /// Always written, and 0 when unset.
        /// </summary>
        public sbyte Tipo { get; set; }
    }
}
