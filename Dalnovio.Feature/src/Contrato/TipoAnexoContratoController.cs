/*
 * Internal controller whose Insert, Update and Delete map a TipoAnexoContratoEntity through its
 * Parser methods. Each executes the request on a disposable APIController and returns the
 * APIResultSet as received.
 */
using Dalnovio.API;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    class TipoAnexoContratoController : YodaController<TipoAnexoContratoEntity>
    {
        public APIResultSet Insert(TipoAnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsTipoAnexoContrato = apiController.ExecuteAPI(a_entity.ParserToTipoAnexoContratoNovoAPI());
                return arsTipoAnexoContrato;
            }
        }

        public APIResultSet Update(TipoAnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsTipoAnexoContrato = apiController.ExecuteAPI(a_entity.ParserToTipoAnexoContratoAlterarAPI());
                return arsTipoAnexoContrato;
            }
        }

        /// <summary>
        /// No check of Codigo is made, so the caller decides how to react to a failed result.
        /// </summary>
        public APIResultSet Delete(TipoAnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsTipoAnexoContrato = apiController.ExecuteAPI(a_entity.ParserToTipoAnexoContratoExcluirAPI());
                return arsTipoAnexoContrato;
            }
        }
    }
}
