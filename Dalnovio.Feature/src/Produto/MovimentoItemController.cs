/*
 * Handles movement items. Insert, update and delete each run the entity's API request through a
 * disposed APIController. GetLocalDeEstoqueOrigem loads the parent movement to return the stock
 * location the goods leave from.
 */
#region

using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
#endregion

namespace Dalnovio.Feature.Produto
{
    public class MovimentoItemController : YodaController<MovimentoItemEntity>
    {
        public APIResultSet Insert(MovimentoItemEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoItemNovoAPI());
            }
        }

        public APIResultSet Update(MovimentoItemEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoItemAlterarAPI());
            }
        }

        public APIResultSet Delete(MovimentoItemEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToMovimentoItemExcluirAPI());
            }
        }

        /// <summary>
        /// Builds a MovimentoEntity that holds only the item's movement id, which is enough for
        /// RetriveByID to load the full movement. If the lookup returns null, reading
        /// localdeestoque_origem throws a NullReferenceException.
        /// </summary>
        public Guid GetLocalDeEstoqueOrigem(MovimentoItemEntity a_entity)
        {
            var l_movimentoController = new MovimentoController();

            var l_movimento = new MovimentoEntity();

            l_movimento.movimento = a_entity.movimento;

            l_movimento = l_movimentoController.RetriveByID(l_movimento);

            return l_movimento.localdeestoque_origem;
        }

    }
}
