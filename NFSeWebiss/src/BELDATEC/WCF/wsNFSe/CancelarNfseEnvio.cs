/*
 * Root of the cancellation request, written as CancelarNfseEnvio in the layout's namespace.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.abrasf.org.br/nfse")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.abrasf.org.br/nfse", IsNullable=false)]
    public class CancelarNfseEnvio {
        
        /// <summary>
        /// A null Pedido writes no element, and AssinaDoc on CancelarNfseEnvio/Pedido then throws.
        /// </summary>
        public tcPedidoCancelamento Pedido { get; set; }
    }
}
