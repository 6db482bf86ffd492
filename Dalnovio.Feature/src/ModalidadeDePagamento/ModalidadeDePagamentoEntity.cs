/*
 * Maps the modalidadesdepagamento table in the locacoes schema and converts a record into the API
 * payload for create, update or delete. Each Parser method builds the payload subclass for its
 * operation and fills it through PreencherAPI, so the copied fields stay identical across
 * operations.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.ModalidadeDePagamento
{
    [Table("modalidadesdepagamento", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ModalidadeDePagamentoEntity : YodaEntity
    {
        [Key]
        public System.Guid modalidadedepagamento { get; set; }

        [YodaViewDisplay("Código"),
        YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição"),
        YodaViewFiltered("")]
        public string descricao { get; set; }
        // Not bound in the edit form; the browser supplies it through a constraint read from the
        // session.
        public System.Guid grupoempresarial { get; set; }

        public ModalidadeDePagamentoNovoAPI ParserToModalidadeDePagamentoNovoAPI()
        {
            ModalidadeDePagamentoNovoAPI Result = new ModalidadeDePagamentoNovoAPI();
            PreencherAPI(Result);
            return Result;
        }

        private void PreencherAPI(ModalidadeDePagamentoAPI Result)
        {
            Result.modalidadedepagamento = this.modalidadedepagamento;
            Result.codigo = this.codigo;
            Result.descricao = this.descricao;
            // For a create payload the business group comes from the current session's entity
            // rather than the record, so a new record belongs to the group active when the payload
            // is built; update and delete payloads send the record's own value.
            Result.grupoempresarial = Result is ModalidadeDePagamentoNovoAPI ? SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id : this.grupoempresarial;
        }

        public ModalidadeDePagamentoAlterarAPI ParserToModalidadeDePagamentoAlterarAPI()
        {
            ModalidadeDePagamentoAlterarAPI Result = new ModalidadeDePagamentoAlterarAPI();
            PreencherAPI(Result);
            return Result;
        }

        internal ModalidadeDePagamentoExcluirAPI ParserToModalidadeDePagamentoExcluirAPI()
        {
            ModalidadeDePagamentoExcluirAPI Result = new ModalidadeDePagamentoExcluirAPI();
            PreencherAPI(Result);
            return Result;
        }
    }
}
