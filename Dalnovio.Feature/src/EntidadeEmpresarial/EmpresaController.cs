/*
 * Sends empresa creations and updates to the backend APIs. Each method converts the entity into
 * its API model and runs it through a disposable APIController, and Update first checks the
 * Sistema/Alterar permission.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EmpresaController : Dalnovio.Framework.Yoda.YodaController<EmpresaEntity>
    {
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        public APIResultSet Insert(EmpresaEntity a_entity)
        {
            using (APIController apiServices = new APIController())
            {
                return apiServices.ExecuteAPI(a_entity.ParserToEmpresaNovoAPI());
            }
        }

        public APIResultSet Update(EmpresaEntity a_entity)
        {
            // The property is replaced on every Update call, so it only holds the permission
            // controller of the latest call.
            AcessoController = new AcessoPerfilUsuarioController();

            bool tem_permissao = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Alterar, false);
            if (!tem_permissao)
            {
                // Without permission no API call is made, and the permission message result is
                // returned instead.
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController apiServices = new APIController())
            {
                return apiServices.ExecuteAPI(a_entity.ParserToEmpresaAlterarDadosGeraisAPI());
            }
        }

    }
}
