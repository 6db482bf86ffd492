/*
 * Address of the taker. Strings left null are omitted, and the two ints are written only when
 * their Specified flag is true.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcEndereco {
        
        public string Endereco { get; set; }
        
        public string Numero { get; set; }
        
        public string Complemento { get; set; }
        
        public string Bairro { get; set; }
        
        public int CodigoMunicipio { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CodigoMunicipioSpecified { get; set; }
        
        public string Uf { get; set; }
        
        /// <summary>
        /// As an int it is written without leading zeros: 01310100 becomes 1310100.
        /// </summary>
        public int Cep { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CepSpecified { get; set; }
    }
}
