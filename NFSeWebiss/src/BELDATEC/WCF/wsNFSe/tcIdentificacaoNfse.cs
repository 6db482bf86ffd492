/*
 * Identifies an issued NFS-e by Numero, Cnpj and InscricaoMunicipal; a null member writes no
 * element.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcIdentificacaoNfse {
        
        public string Numero { get; set; }
        
        public string Cnpj { get; set; }
        
        public string InscricaoMunicipal { get; set; }
    }
}
