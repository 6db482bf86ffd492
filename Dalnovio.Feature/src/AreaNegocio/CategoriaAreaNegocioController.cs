/*
 * Sends category inserts, updates and deletes to the API layer. Each method converts the entity
 * into its matching payload through the entity's parser and runs it on a new APIController. Only
 * Update checks a user permission first.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    public class CategoriaAreaNegocioController : Dalnovio.Framework.Yoda.YodaController<CategoriaAreaNegocioEntity>
    {
        public Dalnovio.API.APIResultSet Insert(CategoriaAreaNegocioEntity a_entity)
        {
            // The using block disposes the APIController once ExecuteAPI returns, so none is kept
            // between calls.
            using (var apiController = new Dalnovio.API.APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToCategoriaAreaNegocioNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Update(CategoriaAreaNegocioEntity a_entity)
        {
            var acesso = new Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController();

            // The permission is looked up under the Pedidos module with the Alterar operation.
            var temAcesso = acesso.TemPermissao(Dalnovio.Framework.CoreApplication.ModuloAcessoPerfilUsuario.Pedidos, Dalnovio.Framework.CoreApplication.OperacaoAcessoPerfilUsuario.Alterar, false);

            // When access is denied, the API is never called and the result from MensagemEdicaoAPI
            // is returned in its place.
            if (!temAcesso)
                return Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController.MensagemEdicaoAPI();

            using (var apiController = new Dalnovio.API.APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToCategoriaAreaNegocioAlterarAPI());
            }
        }

        public Dalnovio.API.APIResultSet Delete(CategoriaAreaNegocioEntity a_entity)
        {
            using (var apiController = new Dalnovio.API.APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToCategoriaAreaNegocioExcluirAPI());
            }
        }

    }

}
