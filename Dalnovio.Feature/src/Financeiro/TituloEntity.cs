/*
 * Maps financas.titulos. It joins the payment method and card details with left joins, and the
 * client through id_pessoa with the default join. The constructor seeds InformacaoCartao so that
 * nested bindings such as InformacaoCartao.BandeiraCartao in TituloViewEdit have an object to
 * reach. ParserToTituloAlterarAPI copies the id, due date and card document fields into the update
 * model.
 */
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("titulos", Schema = "financas")]
    [YodaViewOrderBy("Por Número", new[] { nameof(numero) }, Default = true)]
    public class TituloEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public string numero { get; set; }
        public DateTime vencimento { get; set; }
        public Guid? id_formapagamento { get; set; }
        public double valor { get; set; }
        public Guid? informacaocartao { get; set; }
        public string documentocartao { get; set; }
        public string autorizacaocartao { get; set; }
        public TituloSituacao situacao { get; set; }
        public Guid id_pessoa { get; set; }

        [ForeignKey("id_formapagamento")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public FormaPagamentoEntity FormaPagamento { get; set; }

        [ForeignKey("informacaocartao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual InformacaoCartaoEntity InformacaoCartao { get; set; }

        [ForeignKey("id_pessoa")]
        public virtual Participante.ClienteEntity Cliente { get; set; }

        public TituloEntity()
        {
            // Gives the nested card paths a non-null target even for a new title that has not been
            // loaded.
            InformacaoCartao = new InformacaoCartaoEntity();
        }

        public TituloAlterarAPI ParserToTituloAlterarAPI()
        {
            TituloAlterarAPI lTitulo = new TituloAlterarAPI();

            lTitulo.id = this.id.ToString();
            lTitulo.vencimento = this.vencimento;
            lTitulo.informacaocartao = new InformacaoCartaoAPI();
            // With no payment method set, ToString on the null Guid? yields an empty string rather
            // than null.
            lTitulo.id_formapagamento = this.id_formapagamento.ToString();
            lTitulo.documentocartao = this.documentocartao;
            lTitulo.autorizacaocartao = this.autorizacaocartao;

            return lTitulo;
        }
    }
}
