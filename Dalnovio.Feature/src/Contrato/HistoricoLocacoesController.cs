/*
 * Insert converts a HistoricoLocacoesEntity with ParserToCriaHistorico, sends it through
 * APIController.ExecuteAPI and returns the result unchecked.
 */
using Dalnovio.API;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato{

    public class HistoricoLocacoesController: YodaController<HistoricoLocacoesEntity> {

        public APIResultSet Insert(HistoricoLocacoesEntity a_entity)
         {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsHistoricoLocacoes = apiController.ExecuteAPI(a_entity.ParserToCriaHistorico());
                return arsHistoricoLocacoes;
            }
        }
    }

}
