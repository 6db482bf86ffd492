/*
 * Maps the payment conditions of a proposal, stored in crm.negociospropostascondicoespagamentos,
 * and links each one to its payment method and to its proposal through id_documento. Its three
 * parser methods build create, update and delete payloads. Unlike similar entities, they keep the
 * ids as Guid values instead of strings. Of the stored fields, only the key, value, proposal id
 * and payment-method id reach any payload.
 */
using Dalnovio.Feature.Financeiro;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("negociospropostascondicoespagamentos", Schema = "crm")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    public class CondicaoPagamentoEntity : YodaEntity
    {
        [Key]
        public Guid propostacondicaopagamento { get; set; }

        public Boolean aprovada { get; set; }

        public DateTime sinal_data_vencimento { get; set; }

        public Guid id_documento { get; set; }

        public Guid id_formapagamentoservicorecorrente { get; set; }

        public DateTime lastupdate { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public Decimal valor { get; set; }

        #region LinksExternos    
        [ForeignKey("id_formapagamentoservicorecorrente")]
        [YodaViewFiltered("")]
        [YodaViewForeignKeyDisplay("Forma de Pagamento", "descricao")]
        public virtual FormaPagamentoEntity FormaPagamento { get; set; }
    
        // id_documento is the foreign key to the proposal this condition belongs to.
        [ForeignKey("id_documento")]
        public virtual PropostaEntity Proposta { get; set; }
        #endregion
    
        // aprovada, sinal_data_vencimento and lastupdate are not copied, so this payload carries
        // no approval or due-date information.
        public CondicaoPagamentoNovoAPI ParserToCondicaoPagamentoNovoAPI()
        {
            CondicaoPagamentoNovoAPI CondicaoPagamentoNovoAPIitem = new CondicaoPagamentoNovoAPI();
            CondicaoPagamentoNovoAPIitem.propostacondicaopagamento = propostacondicaopagamento;
            CondicaoPagamentoNovoAPIitem.valor = valor;
            CondicaoPagamentoNovoAPIitem.id_documento = id_documento;
            CondicaoPagamentoNovoAPIitem.id_formapagamentoservicorecorrente = id_formapagamentoservicorecorrente;
            return CondicaoPagamentoNovoAPIitem;
        }

        // This copies the same four fields as the create payload.
        public CondicaoPagamentoAlterarAPI ParserToCondicaoPagamentoAlterarAPI()
        {
            CondicaoPagamentoAlterarAPI CondicaoPagamentoAlterarAPIitem = new CondicaoPagamentoAlterarAPI();
            CondicaoPagamentoAlterarAPIitem.propostacondicaopagamento = propostacondicaopagamento;
            CondicaoPagamentoAlterarAPIitem.valor = valor;
            CondicaoPagamentoAlterarAPIitem.id_documento = id_documento;
            CondicaoPagamentoAlterarAPIitem.id_formapagamentoservicorecorrente = id_formapagamentoservicorecorrente;
            return CondicaoPagamentoAlterarAPIitem;
        }
        // The delete payload carries only the key.
        public CondicaoPagamentoExcluirAPI ParserToCondicaoPagamentoExcluirAPI()
        {
            CondicaoPagamentoExcluirAPI CondicaoPagamentoExcluirAPIitem = new CondicaoPagamentoExcluirAPI();
            CondicaoPagamentoExcluirAPIitem.propostacondicaopagamento = propostacondicaopagamento;
            return CondicaoPagamentoExcluirAPIitem;
        }
    }
}
