/*
 * Handles products. Insert, update and delete run the entity's API requests through a disposed
 * APIController. The two balance totals sum saldo over the product's SaldoProdutoEntity rows,
 * split by the externo flag: false for ReturnTotalDisponiveis and true for ReturnTotalLocados.
 * TemPedido tells whether any PropostaAtivoEntity row references the product.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;

#endregion

namespace Dalnovio.Feature.Produto
{
    public class ProdutoController : YodaController<ProdutoEntity>
    {
        public APIResultSet Insert(ProdutoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToProdutoNovoAPI());
            }
        }

        public decimal ReturnTotalDisponiveis(ProdutoEntity a_entity)
        {
            YodaRepository<SaldoProdutoEntity> l_produtoRepository = new YodaRepository<SaldoProdutoEntity>(false);

            // Only rows with externo false count here. A null list gives 0, and so does an empty
            // one, since Sum over nothing is 0. Example: rows with saldo 3 and 2.5 give 5.5.
            List<SaldoProdutoEntity> l_saldo = l_produtoRepository.RetriveAll(x => x.item_produto == a_entity.produto && x.externo == false);

            if (l_saldo != null)
                return l_saldo.Sum(x => x.saldo);
            else
                return 0;
        }

        public decimal ReturnTotalLocados(ProdutoEntity a_entity)
        {
            YodaRepository<SaldoProdutoEntity> l_produtoRepository = new YodaRepository<SaldoProdutoEntity>(false);

            // Same query as ReturnTotalDisponiveis except that only rows with externo true are
            // summed.
            List<SaldoProdutoEntity> l_saldo = l_produtoRepository.RetriveAll(x => x.item_produto == a_entity.produto && x.externo == true);

            if (l_saldo != null)
                return l_saldo.Sum(x => x.saldo);
            else
                return 0;
        }

        public APIResultSet Update(ProdutoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToProdutoAlterarAPI());
            }
        }

        public APIResultSet Delete(ProdutoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToProdutoExcluirAPI());
            }
        }
        
        public bool TemPedido(ProdutoEntity a_entity)
        {
            // Loads every matching proposal row and returns true when there is at least one.
            YodaRepository<PropostaAtivoEntity> l_propostaAtivoRepository = new YodaRepository<PropostaAtivoEntity>(false);

            List<PropostaAtivoEntity> l_pedido = l_propostaAtivoRepository.RetriveAll(x => x.id_produto == a_entity.produto);

            if (l_pedido.Count > 0)
                return true;
            else
                return false;
        }
    }
}
