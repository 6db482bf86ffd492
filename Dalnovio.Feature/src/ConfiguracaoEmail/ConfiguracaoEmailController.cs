/*
 * Saves and loads e-mail configurations. Insert and Update convert the entity to its request model
 * and send it through a disposable APIController; Update first checks the current user's profile
 * permission. RetriveByID decodes the stored password and sets the session user on the loaded
 * record.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    public class ConfiguracaoEmailController : YodaController<ConfiguracaoEmailEntity>
    {
        public Dalnovio.API.APIResultSet Insert(ConfiguracaoEmailEntity a_entity)
        {
            using (var apicontroller = new APIController())
            {
                return apicontroller.ExecuteAPI(a_entity.ParserToConfiguracaoEmailNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Update(ConfiguracaoEmailEntity a_entity)
        {
            var access = new AcessoPerfilUsuarioController();
            // Update requires the alter permission on the Pedidos module. Without it, a ready-made
            // message result is returned and no request is sent.
            var temPermissao = access.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Alterar);

            if (!temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            
            using (var apicontroller = new APIController())
            {
                return apicontroller.ExecuteAPI(a_entity.ParserToConfiguracaoEmailAlterarAPI());
            }
        }

        public override ConfiguracaoEmailEntity RetriveByID(ConfiguracaoEmailEntity a_entity)
        {
            var result = base.RetriveByID(a_entity);

            // Null and empty passwords are left as they are. Any other stored value is encoded, so
            // decoding it gives callers plain text, and the entity parser encodes it again on
            // save.
            if (result != null && !string.IsNullOrEmpty(result.senha))
            {
                result.senha = MiscelaniaCriprografia.Descodificar(result.senha); 
            }

            if (result != null)
            {
                // The loaded record's user is always replaced by the session user, whatever value
                // was stored.
                result.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            }

            return result;
        }
    }
}
