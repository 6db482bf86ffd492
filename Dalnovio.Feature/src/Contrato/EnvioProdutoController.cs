/*
 * Insert, Update and Delete each map an EnvioProdutoEntity through its Novo, Alterar or Excluir
 * Parser method. Each executes the request on a disposable APIController and returns the
 * APIResultSet without checking its Codigo.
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
    public class EnvioProdutoController : YodaController<EnvioProdutoEntity>
    {
        public APIResultSet Insert(EnvioProdutoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                // The Parser methods live on the entity; this controller adds no validation of its
                // own.
                APIResultSet arsEnvioProduto = apiController.ExecuteAPI(a_entity.ParserToEnvioProdutoNovoAPI());
                return arsEnvioProduto;
            }
        }

        public APIResultSet Delete(EnvioProdutoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsEnvioProduto = apiController.ExecuteAPI(a_entity.ParserToEnvioProdutoExcluirAPI());
                return arsEnvioProduto;
            }
        }

        public APIResultSet Update(EnvioProdutoEntity a_entity)
        {           
            using (APIController apiController = new APIController())
            {
                APIResultSet arsEnvioProduto = apiController.ExecuteAPI(a_entity.ParserToEnvioProdutoAlterarAPI());
                return arsEnvioProduto;
            }
        }
    }
}
