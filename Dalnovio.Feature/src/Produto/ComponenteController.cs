/*
 * Sends component inserts, updates and deletes to the service layer. Each method builds a request
 * from the entity with the matching parser method and runs it on an APIController created for that
 * call. The controller is disposed when the using block ends, and the APIResultSet is returned as
 * is. No state is kept between calls, so the methods can be called in any order.
 */
#region

using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// CRUD for components. Only Update checks the Produto edit permission.
    /// </summary>
    public class ComponenteController : YodaController<ComponenteEntity>
    {
        public APIResultSet Insert(ComponenteEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToComponenteNovoAPI());
            }
        }

        public APIResultSet Update(ComponenteEntity a_entity)
        {
            var l_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            // The permission is looked up again on every Update through a fresh
            // AcessoPerfilUsuarioController, and no result is cached on this controller.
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
                return l_control.ExecuteAPI(a_entity.ParserToComponenteAlterarAPI());
            }
        }

        public APIResultSet Delete(ComponenteEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToComponenteExcluirAPI());
            }

        }
    }
}
