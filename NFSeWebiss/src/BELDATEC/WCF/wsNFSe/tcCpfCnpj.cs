/*
 * A CPF or CNPJ, written as one string under the element name that ItemElementName selects.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcCpfCnpj {
        
        /// <summary>The document number, written as the element that ItemElementName names.</summary>
        [System.Xml.Serialization.XmlElementAttribute("Cnpj", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Cpf", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item { get; set; }
        
        /// <summary>
        /// XmlIgnore keeps the selector out of the XML. Left at its default it is Cnpj, so a CPF
        /// needs Cpf set here.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceTypeCpfCnpj ItemElementName { get; set; }
    }
}
