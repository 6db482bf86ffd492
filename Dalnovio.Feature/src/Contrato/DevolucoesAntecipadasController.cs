/*
 * Insert and Update turn a DevolucoesAntecipadasEntity into a request through its Novo or Alterar
 * Parser method. Each runs the request through APIController.ExecuteAPI inside a using block and
 * returns the APIResultSet unchanged. This class adds no Delete.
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
    public class DevolucoesAntecipadasController : YodaController<DevolucoesAntecipadasEntity>
    {
        public APIResultSet Insert(DevolucoesAntecipadasEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsDevolucaoAntecipada = apiController.ExecuteAPI(a_entity.ParserToDevolucoesAntecipadasNovoAPI());
                return arsDevolucaoAntecipada;
            }
        }

        public APIResultSet Update(DevolucoesAntecipadasEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                // The result is returned without checking Codigo.
                APIResultSet arsEnvioProduto = apiController.ExecuteAPI(a_entity.ParserToDevolucoesAntecipadasAlterarAPI());
                return arsEnvioProduto;
            }
        }
        
    }
}
