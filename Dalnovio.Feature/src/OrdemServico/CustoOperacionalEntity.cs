using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Default order is by numero, descending, sorted as text, so "9" comes before "10".
    /// </summary>
    [Table("custosoperacionais", Schema="servicos")]
    [YodaViewOrderBy("Por Número", new string[] {"numero"}, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default=true)]
    [YodaViewOrderBy("Por Data", new string[] {"datareferencia"}, YodaViewOrderByDirection.Desc, YodaDataType.Date)]
    public class CustoOperacionalEntity: YodaEntity
    {
        /// <summary>
        /// Representa a propriedade custooperacional da entidade custooperacional
        /// </summary>
        [Key]
        public System.Guid custooperacional { get; set; }

        /// <summary>
        /// Representa a propriedade estabelecimento da entidade custooperacional
        /// </summary>
        public System.Guid estabelecimento { get; set; }

        [ForeignKey("estabelecimento")]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }

        /// <summary>
        /// Representa a propriedade numero da entidade custooperacional
        /// </summary>
        [YodaViewDisplay("Número", DataType=YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string numero { get; set; }

        /// <summary>
        /// Representa a propriedade descricao da entidade custooperacional
        /// </summary>
        [YodaViewDisplay("Descricao")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        /// <summary>
        /// Representa a propriedade datareferencia da entidade custooperacional
        /// </summary>
        [YodaViewDisplay("Data Referência", DataType=YodaDataType.Date)]
        [YodaViewFiltered("")]
        public DateTime datareferencia { get; set; } = DateTime.Today;

        /// <summary>
        /// Representa a propriedade ordemservico da entidade custooperacional
        /// </summary>
        public System.Guid? ordemservico { get; set; }

        // Optional link; a null ordemservico is turned into an empty string by the parsers below.
        [ForeignKey("ordemservico")]
        public virtual OrdemServicoEntity OrdemServico { get; set; }

        /// <summary>
        /// Representa a propriedade situacao da entidade custooperacional
        /// </summary>
        public SituacaoCustoOperacional situacao { get; set; }

        /// <summary>
        /// Representa a propriedade objetoservicobase da entidade custooperacional
        /// </summary>
        public System.Guid objetoservicobase { get; set; }

        [ForeignKey("objetoservicobase")]
        [YodaViewForeignKeyDisplay("Número Série", "numero_serie")]
        [YodaViewForeignKeyDisplay("Produto", "especificacao")]
        public virtual BaseAtivoEntity Ativo { get; set; }

        /// <summary>
        /// Representa a propriedade servicotecnico da entidade custooperacional
        /// </summary>
        public System.Guid? servicotecnico { get; set; }

        // Optional in the data; the left join keeps costs without a technical service in views.
        [ForeignKey("servicotecnico")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Serviço Técnico", "descricao")]
        public virtual ServicoTecnicoEntity ServicoTecnico { get; set; }

        /// <summary>
        /// Representa a propriedade quantidade da entidade custooperacional
        /// </summary>
        [YodaViewDisplay("Quantidade", DataType=YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public decimal quantidade { get; set; } = 1;

        /// <summary>
        /// Representa a propriedade valor da entidade custooperacional
        /// </summary>
        [YodaViewDisplay("Valor", DataType=YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public double valor { get; set; }

        // Guid ids become strings; nullable ones with no value become "", not null, e.g.
        // servicotecnico unset sends "". datareferencia defaults to today, with no time part.
        public CustoOperacionalNovoAPI ParserToCustoOperacionalNovoAPI()
        {
            return new CustoOperacionalNovoAPI
            {
                custooperacional = this.custooperacional.ToString(),
                estabelecimento = this.estabelecimento.ToString(),
                numero = this.numero,
                descricao = this.descricao,
                datareferencia = this.datareferencia,
                ordemservico = this.ordemservico.ToString(),
                situacao = this.situacao,
                objetoservicobase = this.objetoservicobase.ToString(),
                servicotecnico = this.servicotecnico.ToString(),
                quantidade = this.quantidade,
                valor = this.valor 
            };
        }

        public CustoOperacionalAlterarAPI ParserToCustoOperacionalAlterarAPI()
        {
            return new CustoOperacionalAlterarAPI
            {
                custooperacional = this.custooperacional.ToString(),
                estabelecimento = this.estabelecimento.ToString(),
                numero = this.numero,
                descricao = this.descricao,
                datareferencia = this.datareferencia,
                ordemservico = this.ordemservico.ToString(),
                situacao = this.situacao,
                objetoservicobase = this.objetoservicobase.ToString(),
                servicotecnico = this.servicotecnico.ToString(),
                quantidade = this.quantidade,
                valor = this.valor 
            };
        }

        // Deletion needs only the key.
        public CustoOperacionalExcluirAPI ParserToCustoOperacionalExcluirAPI()
        {
            return new CustoOperacionalExcluirAPI
            {
                custooperacional = this.custooperacional.ToString()
            };
        }
    }
}
