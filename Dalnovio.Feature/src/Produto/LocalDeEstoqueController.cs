/*
 * Handles stock locations. Insert, update and delete each build an API request from the entity and
 * run it through an APIController that is disposed right after. Only Update is gated by the user's
 * Alterar permission on the Produtos module; without that permission the standard edit-denied
 * result comes back and no request is sent.
 */
#region

using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    public class LocalDeEstoqueController : YodaController<LocalDeEstoqueEntity>
    {
        public APIResultSet Insert(LocalDeEstoqueEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToLocalDeEstoqueNovoAPI());
            }
        }

        public APIResultSet Update(LocalDeEstoqueEntity a_entity)
        {
            var l_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            var l_temPermissao = l_acessoPerfilUsuarioController.TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Alterar,
                false);

            if (!l_temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToLocalDeEstoqueAlterarAPI());
            }
        }

        /// <summary>
        /// Sends the delete request with no permission check, unlike Update.
        /// </summary>
        public APIResultSet Delete(LocalDeEstoqueEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToLocalDeEstoqueExcluirAPI());
            }
        }
    }
}
