/*
 * Service block of an RPS. Strings left null are omitted, and the ints are written as set.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcDadosServico {
        
        public tcValores Valores { get; set; }
        
        public string ItemListaServico { get; set; }
        
        public int CodigoCnae { get; set; }
        
        /// <summary>
        /// CodigoCnae is written only when this is true; reading sets it when the element is
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CodigoCnaeSpecified { get; set; }
        
        public string CodigoTributacaoMunicipio { get; set; }
        
        public string Discriminacao { get; set; }
        
        /// <summary>
        /// It has no Specified flag, so it is always written, and 0 when unset.
        /// </summary>
        public int CodigoMunicipio { get; set; }
    }
}
