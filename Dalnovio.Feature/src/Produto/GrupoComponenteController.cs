/*
 * Checks a separate permission for each component-group write before sending it to the service
 * layer. Each method asks a new AcessoPerfilUsuarioController about the Produtos module and stops
 * with the denial result if the answer is false. Otherwise it builds the request with the entity's
 * parser method, runs it on a short-lived APIController and returns the APIResultSet unchanged.
 */
#region

using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// CRUD for component groups. Insert, Update and Delete check the Produto create, edit and delete
    /// permissions.
    /// </summary>
    public class GrupoComponenteController : YodaController<GrupoComponenteEntity>
    {
        public APIResultSet Insert(GrupoComponenteEntity a_entity)
        {
            // Creation is checked against the Criar operation, and a refusal returns the same
            // MensagemEdicaoAPI result that Update uses.
            if (!new AcessoPerfilUsuarioController().TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Criar,
                false))
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToGrupoComponenteNovoAPI());
            }
        }

        public APIResultSet Update(GrupoComponenteEntity a_entity)
        {
            var l_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            var l_temPermissao = l_acessoPerfilUsuarioController.TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Alterar,
                false);

            // When the permission is missing, the edit-denied message is returned and the service
            // call is skipped.
            if (!l_temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToGrupoComponenteAlterarAPI());
            }
        }

        public APIResultSet Delete(GrupoComponenteEntity a_entity)
        {
            // Deletion needs the Excluir operation, and it is checked before the request is built,
            // so a denied call never reaches the parser or the service.
            if (!new AcessoPerfilUsuarioController().TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Excluir,
                false))
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToGrupoComponenteExcluirAPI());
            }
        }
    }
}
