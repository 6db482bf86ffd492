/*
 * Content of one RPS, and the element the signature points to. Each tcRps holds one, and
 * AssinaLote appends the signature after it, referencing its Id. Null members are omitted, and
 * sbyte codes without a Specified flag are always written.
 */
using System.Xml.Serialization;

namespace BELDATEC.WCF.wsNFSe
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.abrasf.org.br/nfse")]
    public class tcInfRps {
        
        public tcIdentificacaoRps IdentificacaoRps { get; set; }
        
        /// <summary>
        /// Written as a full xs:dateTime that keeps the time, unlike the date-only query dates.
        /// </summary>
        public System.DateTime DataEmissao { get; set; }
        
        public sbyte NaturezaOperacao { get; set; }
        
        public sbyte RegimeEspecialTributacao { get; set; }
        
        /// <summary>
        /// RegimeEspecialTributacao is written only when this is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RegimeEspecialTributacaoSpecified { get; set; }
        
        public sbyte OptanteSimplesNacional { get; set; }
        
        public sbyte IncentivadorCultural { get; set; }
        
        public sbyte Status { get; set; }
        
        public tcIdentificacaoRps RpsSubstituido { get; set; }
        
        public tcDadosServico Servico { get; set; }
        
        public tcIdentificacaoPrestador Prestador { get; set; }
        
        public tcDadosTomador Tomador { get; set; }
        
        public tcIdentificacaoIntermediarioServico IntermediarioServico { get; set; }
        
        public tcDadosConstrucaoCivil ConstrucaoCivil { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id { get; set; }
    }
}
