/*
 * Sends create, update and delete requests for payment modalities to the backend API, each after a
 * permission check against the Pedidos module of the user's access profile. Each method builds a
 * fresh access controller and returns the framework's edit-denied message when permission is
 * missing. Otherwise it converts the entity into the matching API payload and runs it through an
 * API controller that is disposed afterwards, returning the API result set.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.ModalidadeDePagamento
{
    public class ModalidadeDePagamentoController : YodaController<ModalidadeDePagamentoEntity>
    {
        /// <summary>
        /// Replaced with a new instance on every call, so it holds only the controller used by the
        /// most recent operation.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }
        /// <summary>
        /// Like Update and Delete, Insert checks a permission (Criar) before calling the API.
        /// </summary>
        public APIResultSet Insert(ModalidadeDePagamentoEntity a_entity)
        {
              this.AcessoController = new AcessoPerfilUsuarioController();
              bool permiteEdicao = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Criar);

              if (!permiteEdicao)
              {
                   return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
              }

              using (Dalnovio.API.APIController apiController = new Dalnovio.API.APIController())
              {
                   return apiController.ExecuteAPI(a_entity.ParserToModalidadeDePagamentoNovoAPI());
              }
        }

        public APIResultSet Update(ModalidadeDePagamentoEntity a_entity)
        {
            this.AcessoController = new AcessoPerfilUsuarioController();
            bool permiteEdicao = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Alterar);

            if (!permiteEdicao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (Dalnovio.API.APIController apiController = new Dalnovio.API.APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToModalidadeDePagamentoAlterarAPI());
            }

        }

        public APIResultSet Delete(ModalidadeDePagamentoEntity a_entity)
        {
            this.AcessoController = new AcessoPerfilUsuarioController();
            // Deletion is gated by the same Alterar operation that Update checks.
            bool permiteEdicao = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Alterar);

            if(!permiteEdicao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            // The using block disposes the API controller after the call, even when ExecuteAPI
            // throws.
            using (Dalnovio.API.APIController apiController = new Dalnovio.API.APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToModalidadeDePagamentoExcluirAPI());
            }
        }
    }
}
