/*
 * Holds an operation row and converts it into the request models that
 * OperacaoOrdemServicoController runs. The Novo and Alterar models take every column as text, and
 * the Excluir model takes only the key. The Yoda attributes name the columns the views show,
 * filter and order by, with Por Código as the default order.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Service-order operation (servicos.operacoesordensservicos): a code, a description and the
    /// service-order type that orders of this operation take.
    /// </summary>
    [Table("operacoesordensservicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class OperacaoOrdemServicoEntity : YodaEntity
    {
        // Primary key, sent as its Guid string in all three requests.
        [Key]
        public Guid operacaoordemservico { get; set; }

        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        // Nullable, so an operation may have no type, and the requests then carry null for it.
        public Guid? tipoordemservico { get; set; }

        // ForeignKey ties this navigation to tipoordemservico above, and the join is declared
        // Left, which fits the nullable key.
        [ForeignKey("tipoordemservico")]
        [YodaViewForeignKeyDisplay("Tipo de Serviço", "descricao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual TipoOrdemServicoEntity TipoOrdemServico { get; set; }

        // An empty code is filled by the database on insert.
        public OperacaoOrdemServicoNovoAPI ParserToOperacaoOrdemServicoNovoAPI()
        {
            // The ?. operator turns a missing type into null rather than text.
            return new OperacaoOrdemServicoNovoAPI { operacaoordemservico = operacaoordemservico.ToString(), codigo = codigo, descricao = descricao, tipoordemservico = tipoordemservico?.ToString() };
        }

        public OperacaoOrdemServicoAlterarAPI ParserToOperacaoOrdemServicoAlterarAPI()
        {
            return new OperacaoOrdemServicoAlterarAPI { operacaoordemservico = operacaoordemservico.ToString(), codigo = codigo, descricao = descricao, tipoordemservico = tipoordemservico?.ToString() };
        }

        public OperacaoOrdemServicoExcluirAPI ParserToOperacaoOrdemServicoExcluirAPI()
        {
            return new OperacaoOrdemServicoExcluirAPI { operacaoordemservico = operacaoordemservico.ToString() };
        }
    }
}
