/*
 * Money values of a service, held in tcDadosServico. Only ValorServicos and IssRetido are always
 * written. Every other value has an XxxSpecified flag and is written only when that flag is true,
 * and reading sets the flag when the element is present. Decimals are written with the invariant
 * culture, so a dot separates the decimals on any machine. The class computes nothing: each value
 * is written as given.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcValores {
        
        /// <summary>
        /// Written even when 0, since it has no Specified flag.
        /// </summary>
        public decimal ValorServicos { get; set; }
        
        public decimal ValorDeducoes { get; set; }
        
        /// <summary>
        /// Setting ValorDeducoes alone is not enough: with ValorDeducoes = 100m and this flag
        /// false, no ValorDeducoes element is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorDeducoesSpecified { get; set; }
        
        public decimal ValorPis { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorPisSpecified { get; set; }
        
        public decimal ValorCofins { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorCofinsSpecified { get; set; }
        
        public decimal ValorInss { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorInssSpecified { get; set; }
        
        public decimal ValorIr { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorIrSpecified { get; set; }
        
        public decimal ValorCsll { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorCsllSpecified { get; set; }
        
        /// <summary>
        /// A code, not an amount; always written, and 0 when unset.
        /// </summary>
        public sbyte IssRetido { get; set; }
        
        public decimal ValorIss { get; set; }
        
        /// <summary>
        /// ValorIss = 12.5m with this flag true gives &lt;ValorIss&gt;12.5&lt;/ValorIss&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorIssSpecified { get; set; }
        
        public decimal ValorIssRetido { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorIssRetidoSpecified { get; set; }
        
        public decimal OutrasRetencoes { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutrasRetencoesSpecified { get; set; }
        
        public decimal BaseCalculo { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BaseCalculoSpecified { get; set; }
        
        /// <summary>
        /// Written as given: 0.05m gives 0.05, with no scaling here.
        /// </summary>
        public decimal Aliquota { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AliquotaSpecified { get; set; }
        
        public decimal ValorLiquidoNfse { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorLiquidoNfseSpecified { get; set; }
        
        public decimal DescontoIncondicionado { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DescontoIncondicionadoSpecified { get; set; }
        
        public decimal DescontoCondicionado { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DescontoCondicionadoSpecified { get; set; }
    }
}
