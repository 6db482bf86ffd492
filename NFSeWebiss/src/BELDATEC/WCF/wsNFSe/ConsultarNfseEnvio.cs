/*
 * Root of the NFS-e query. Every member is an optional filter element, and any member left null is
 * not written.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.abrasf.org.br/nfse")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.abrasf.org.br/nfse", IsNullable=false)]
    public class ConsultarNfseEnvio {
        
        public tcIdentificacaoPrestador Prestador { get; set; }
        
        public string NumeroNfse { get; set; }
        
        /// <summary>
        /// Both dates are written without the time; see ConsultarNfseEnvioPeriodoEmissao.
        /// </summary>
        public ConsultarNfseEnvioPeriodoEmissao PeriodoEmissao { get; set; }
        
        public tcIdentificacaoTomador Tomador { get; set; }
        
        public tcIdentificacaoIntermediarioServico IntermediarioServico { get; set; }
    }
}
