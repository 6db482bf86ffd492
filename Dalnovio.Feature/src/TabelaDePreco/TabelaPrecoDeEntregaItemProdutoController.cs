/*
 * Sends delivery price table item product changes to the API and looks up the freight value stored
 * for a product on a delivery table item. RetornaValor reads through its own YodaRepository,
 * disposed by the using block, instead of the API calls that the other methods make.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemProdutoController : YodaController<TabelaPrecoDeEntregaItemProdutoEntity>
    {
        public APIResultSet Insert(TabelaPrecoDeEntregaItemProdutoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemProdutoNovoAPI());
            }
        }

        public APIResultSet Update(TabelaPrecoDeEntregaItemProdutoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemProdutoAlterarAPI());
            }
        }

        public APIResultSet Delete(TabelaPrecoDeEntregaItemProdutoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemProdutoExcluirAPI());
            }
        }

        /// <summary>
        /// a_item_produto is compared with id_oferta and a_item_tabela_frete with
        /// id_tabela_preco_de_entrega_item. If several rows match, FirstOrDefault keeps the first
        /// one returned. No match gives 0, so a missing row and a stored zero look the same to the
        /// caller.
        /// </summary>
        public decimal RetornaValor(Guid a_item_produto, Guid a_item_tabela_frete)
        {
            using (YodaRepository<TabelaPrecoDeEntregaItemProdutoEntity> repository = new YodaRepository<TabelaPrecoDeEntregaItemProdutoEntity>(false))
            {
                TabelaPrecoDeEntregaItemProdutoEntity item = repository.RetriveAll(x => x.id_tabela_preco_de_entrega_item == a_item_tabela_frete && x.id_oferta == a_item_produto).FirstOrDefault();

                if (item != null)
                {
                    return item.valor_frete;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
