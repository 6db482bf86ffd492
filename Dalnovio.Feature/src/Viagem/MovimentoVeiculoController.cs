/*
 * Adds a delete path to the generic controller for vehicle movements. The entity builds its
 * Excluir request, and a new APIController runs it and is disposed after the call.
 */
using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;
using Npgsql;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;
    
    
    using Dalnovio.Framework.Yoda;

    public class MovimentoVeiculoController : YodaController<MovimentoVeiculoEntity>
    {

        public APIResultSet Delete(MovimentoVeiculoEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToMovimentoVeiculoExcluirAPI());
            }

        }

    }
}
