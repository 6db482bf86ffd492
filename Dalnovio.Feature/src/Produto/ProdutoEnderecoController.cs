/*
 * Controller for ProdutoEnderecoEntity. Insert, Update and Delete each turn the entity into its
 * matching payload through the entity's parser, run it with a new APIController and dispose that
 * controller after the call. GetLocalDeEstoquePadrao reads through the repository to find a
 * product's default record and returns its localdeestoque, or throws.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;

namespace Dalnovio.Feature.Produto
{
    public class ProdutoEnderecoController : YodaController<ProdutoEnderecoEntity>
    {
        public APIResultSet Insert(ProdutoEnderecoEntity a_entity)
        {
            using (var repo = new APIController())
            {
                return repo.ExecuteAPI(a_entity.ParserToProdutoEnderecoNovoAPI());
            }
        }

        public APIResultSet Update(ProdutoEnderecoEntity a_entity)
        {
            using (var repo = new APIController())
            {
                return repo.ExecuteAPI(a_entity.ParserToProdutoEnderecoAlterarAPI());
            }
        }

        public APIResultSet Delete(ProdutoEnderecoEntity a_entity)
        {
            using (var repo = new APIController())
            {
                return repo.ExecuteAPI(a_entity.ParserToProdutoEnderecoExcluirAPI());
            }
        }

        public Guid GetLocalDeEstoquePadrao(Guid? a_produto)
        {
            // Filters on the product and padrao true. If several records qualify, the first
            // returned wins, since no ordering is applied.
            ProdutoEnderecoEntity ProdutoEndereco = GetRepository().RetriveAll(c => c.produto == a_produto && c.padrao == true).
                                     FirstOrDefault();

            // Throws instead of returning a default, so callers get either a real localdeestoque
            // or an exception.
            if (ProdutoEndereco == null || ProdutoEndereco.localdeestoque == null || ProdutoEndereco.localdeestoque == Guid.Empty)
            {
                throw new Exception("Não foi possível recuperar o Local de Estoque padrão");
            }

            return ProdutoEndereco.localdeestoque;
        }
    }
}
