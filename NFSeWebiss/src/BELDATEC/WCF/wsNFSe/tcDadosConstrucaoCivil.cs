/*
 * Civil construction data of an RPS: CodigoObra and Art, each left out when null.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcDadosConstrucaoCivil {
        
        public string CodigoObra { get; set; }
        
        public string Art { get; set; }
    }
}
