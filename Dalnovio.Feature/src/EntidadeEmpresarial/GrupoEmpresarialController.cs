/*
 * Sends grupo empresarial creations, updates and deletions to the backend APIs, each by converting
 * the entity into its request model and executing it on a disposable APIController. Update and
 * Delete first check the Sistema module permission, Alterar and Excluir respectively. When that
 * permission is missing, they return the permission message without calling the API. Insert has no
 * check.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class GrupoEmpresarialController : Dalnovio.Framework.Yoda.YodaController<GrupoEmpresarialEntity>
    {
        public APIResultSet Insert(GrupoEmpresarialEntity a_entity)
        {
            using (APIController apiServices = new APIController())
            {
                // The result is returned from inside the using block, and the APIController is
                // still disposed afterwards.
                return apiServices.ExecuteAPI(a_entity.ParserToGrupoEmpresarialNovoAPI());
            }
        }

        public APIResultSet Update(GrupoEmpresarialEntity a_entity)
        {
            AcessoPerfilUsuarioController aux = new AcessoPerfilUsuarioController();
            bool tem_permissao = aux.TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Alterar, false);
            if (!tem_permissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController apiServices = new APIController())
            {
                return apiServices.ExecuteAPI(a_entity.ParserToGrupoEmpresarialAlterarAPI());
            }
        }

        public APIResultSet Delete(GrupoEmpresarialEntity a_entity)
        {
            AcessoPerfilUsuarioController aux = new AcessoPerfilUsuarioController();
            // Delete checks Excluir rather than Alterar, yet returns the same MensagemEdicaoAPI
            // message on refusal.
            bool tem_permissao = aux.TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Excluir, false);
            if (!tem_permissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController apiServices = new APIController())
            {
                return apiServices.ExecuteAPI(a_entity.ParserToGrupoEmpresarialExcluirAPI());
            }
        }
    }
}
