/*
 * Insert and Delete each convert the ArquivoContratoEntity with its own Parser method and pass the
 * request to APIController.ExecuteAPI inside a using block. Each returns the APIResultSet as
 * received.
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
    public class ArquivoContratoController : YodaController<ArquivoContratoEntity>
    {
        public APIResultSet Insert(ArquivoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                // Codigo is not checked here, so callers must inspect the result to detect
                // failure.
                APIResultSet arsDocumentoGed = apiController.ExecuteAPI(a_entity.ParserToArquivoContratoNovoAPI());
                return arsDocumentoGed;
            }
        }

        public APIResultSet Delete(ArquivoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsArquivoContrato = apiController.ExecuteAPI(a_entity.ParserToArquivoContratoExcluirAPI());
                return arsArquivoContrato;
            }
        }
    }
}
