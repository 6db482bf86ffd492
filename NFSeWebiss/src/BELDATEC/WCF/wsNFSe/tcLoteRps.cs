/*
 * Batch element of EnviarLoteRpsEnvio; its Id is the reference of the signature that AssinaDoc
 * adds on the root.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcLoteRps {
        
        public string NumeroLote { get; set; }
        
        public string Cnpj { get; set; }
        
        public string InscricaoMunicipal { get; set; }
        
        /// <summary>
        /// Written as set; nothing here ties it to ListaRps.Length.
        /// </summary>
        public int QuantidadeRps { get; set; }
        
        /// <summary>
        /// Wraps each tcRps in an Rps element inside ListaRps.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Rps", IsNullable=false)]
        public tcRps[] ListaRps { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id { get; set; }
    }
}
