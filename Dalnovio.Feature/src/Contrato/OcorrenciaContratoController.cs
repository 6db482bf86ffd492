/*
 * Sends contract occurrence changes to the API layer: one insert built from
 * OcorrenciaContratoEntity and deletes built from three different view entity types. Each method
 * converts its argument into an API payload, runs that payload through a new APIController owned
 * by a using block, and returns the result set unchanged.
 */
using Dalnovio.Framework.Yoda;
using Npgsql;
using Dalnovio.API;
namespace Dalnovio.Feature.Contrato
{
    public class OcorrenciaContratoController : YodaController<OcorrenciaContratoEntity>
    {
        public YodaRepository<OcorrenciaContratoEntity> OcorrenciaContratoRepository { get; private set; }

        public OcorrenciaContratoController()
        {
            this.OcorrenciaContratoRepository = new YodaRepository<OcorrenciaContratoEntity>(false);
        }

        public APIResultSet Insert(OcorrenciaContratoEntity a_entity)
        {
            APIResultSet retorno;
            // The using block disposes the controller after ExecuteAPI, even when it throws; in
            // that case the exception reaches the caller and nothing is returned.
            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToAplicacaoSuspensaoReativacaoAPI());
            }

            return retorno;
        }
    	
    	/// <summary>
    	/// The compiler picks a Delete overload by the argument's static type. This overload and
    	/// the next call the same parser name on different types, while the third overload calls
    	/// ParserToExcluirAPI.
    	/// </summary>
    	public APIResultSet Delete(OcorrenciaContratoViewEntity a_entity)
        {
            APIResultSet retorno;
            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToAplicacaoSuspensaoReativacaoExcluirAPI());
            }

            return retorno;
        }
    	
    	public APIResultSet Delete(OcorrenciaContratoReativacaoViewEntity a_entity)
        {
            APIResultSet retorno;
            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToAplicacaoSuspensaoReativacaoExcluirAPI());
            }

            return retorno;
        }
    	
    	public APIResultSet Delete(OcorrenciaViewEntity a_entity)
        {
            APIResultSet retorno;
            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToExcluirAPI());
            }

            return retorno;
        }
        
    }
}
