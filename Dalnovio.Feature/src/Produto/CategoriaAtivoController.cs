/*
 * Exposes insert, update and delete for the asset-category entity. Each one turns the entity into
 * a request through its own parser method and hands it to a new APIController. That controller
 * lives only for the single call and is disposed by the using block. Its APIResultSet is passed
 * back unchanged, so any error shows up in the result and is not handled here.
 */
#region

using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// CRUD for asset categories through the service layer. Only Update checks the Produto edit
    /// permission.
    /// </summary>
    public class CategoriaAtivoController : YodaController<CategoriaAtivoEntity>
    {
        public APIResultSet Insert(CategoriaAtivoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToCategoriaAtivoNovoAPI());
            }
        }

        public APIResultSet Update(CategoriaAtivoEntity a_entity)
        {
            var l_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            // The check runs before any APIController is created, so a denied call never opens
            // one.
            var l_temPermissao = l_acessoPerfilUsuarioController.TemPermissao(
                ModuloAcessoPerfilUsuario.Produtos,
                OperacaoAcessoPerfilUsuario.Alterar,
                false);

            // Without permission, the standard edit-denied result is returned and the service is
            // never called.
            if (!l_temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToCategoriaAtivoAlterarAPI());
            }
        }

        public APIResultSet Delete(CategoriaAtivoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToCategoriaAtivoExcluirAPI());
            }

        }
    }
}
