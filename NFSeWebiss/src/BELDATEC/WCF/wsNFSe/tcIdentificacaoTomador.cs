/*
 * Taker identification: the CPF/CNPJ choice and InscricaoMunicipal, each left out when null.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcIdentificacaoTomador {
        
        public tcCpfCnpj CpfCnpj { get; set; }
        
        public string InscricaoMunicipal { get; set; }
    }
}
