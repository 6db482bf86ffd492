/*
 * Provider, given by Cnpj and InscricaoMunicipal, shared by the queries and tcInfRps; null members
 * are omitted.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcIdentificacaoPrestador {
        
        public string Cnpj { get; set; }
        
        public string InscricaoMunicipal { get; set; }
    }
}
