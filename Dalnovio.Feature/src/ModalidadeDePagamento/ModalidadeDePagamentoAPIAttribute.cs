/*
 * Defines the payload sent to the backend for payment modality operations: one shared set of
 * fields plus three empty subclasses, each tagged with the schema and the API routine for create,
 * update or delete. Only the subclass type distinguishes the operations, and PreencherAPI in the
 * entity also checks it to choose where grupoempresarial comes from.
 */
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ModalidadeDePagamento
{
    [APIAttribute("locacoes", "api_modalidadedepagamentoexcluir")]
    public class ModalidadeDePagamentoExcluirAPI : ModalidadeDePagamentoAPI { }
    [APIAttribute("locacoes", "api_modalidadedepagamentoalterar")]
    public class ModalidadeDePagamentoAlterarAPI : ModalidadeDePagamentoAPI { }

    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modifcação irá ser sobreposta
    // -------------------------------------------------------------------
    public class ModalidadeDePagamentoAPI : APIModel
    {
        public System.Guid modalidadedepagamento { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public System.Guid grupoempresarial { get; set; }
        
    }
    [APIAttribute("locacoes", "api_modalidadedepagamentonovo")]
    public class ModalidadeDePagamentoNovoAPI : ModalidadeDePagamentoAPI { }
}
