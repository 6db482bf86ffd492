/*
 * Taker of the service inside tcInfRps; each member left null is omitted.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcDadosTomador {
        
        /// <summary>
        /// Holds the CPF/CNPJ choice and InscricaoMunicipal.
        /// </summary>
        public tcIdentificacaoTomador IdentificacaoTomador { get; set; }
        
        public string RazaoSocial { get; set; }
        
        public tcEndereco Endereco { get; set; }
        
        public tcContato Contato { get; set; }
    }
}
