/*
 * Handles stock movements. Insert, update, delete, process and cancel each turn the entity into
 * its matching API request, run it in a disposed APIController and return the API's result.
 * GetAtivos reads the assets linked to a movement through its items with a parameterized query and
 * maps each row onto a new BaseAtivoEntity by column name.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    public class MovimentoController : YodaController<MovimentoEntity>
    {
        public APIResultSet Insert(MovimentoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoNovoAPI());
            }
        }

        public APIResultSet Update(MovimentoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoAlterarAPI());
            }
        }

        public APIResultSet Delete(MovimentoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoExcluirAPI());
            }
        }

        public APIResultSet Processar(MovimentoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoProcessarAPI());
            }
        }

        public APIResultSet Cancelar(MovimentoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoCancelarAPI());
            }
        }

        /// <summary>
        /// Returns one entity per movement-item row, so an asset that appears in two items of the
        /// same movement comes back twice. Only objetoservicobase, codigo, numero_serie and
        /// situacao are read; every other property keeps its default.
        /// </summary>
        public IEnumerable<BaseAtivoEntity> GetAtivos(MovimentoEntity movimento) {
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL($@"
SELECT
  ativo.objetoservicobase,
  ativo.codigo,
  ativo.numero_serie,
  ativo.situacao
FROM servicos.movimentositens mi
JOIN servicos.objetosservicosbase ativo
  ON ativo.objetoservicobase = mi.objetoservicobase
WHERE mi.movimento = @movimento
                ", new Npgsql.NpgsqlParameter("movimento", movimento.movimento)).Select(rec => {
                    // Columns are applied one by one through SetPropertyValue, keyed by the column
                    // name. The outer Select is deferred, so rows are mapped as the caller
                    // enumerates them.
                    return rec.Aggregate(new BaseAtivoEntity(), (ativo, col) => {
                        ativo.SetPropertyValue(col.Item1, col.Item2);
                        return ativo;
                    });
                });
        }
        
    }
}
