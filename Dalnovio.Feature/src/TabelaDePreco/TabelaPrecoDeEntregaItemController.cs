/*
 * Looks up delivery prices by postal code and forwards create, update and delete of delivery price
 * items to the API. Each lookup opens a fresh repository and disposes it when its block ends. Each
 * write converts the entity with its matching parser and runs it through a new APIController, also
 * disposed after the call.
 */
using Dalnovio.API;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemController : YodaController<TabelaPrecoDeEntregaItemEntity>
    {
        private YodaRepository<TabelaPrecoDeEntregaItemEntity> TabelaRepository { get; set; }

        /// <summary>
        /// Matches rows of the given table whose cep_inicial is at or below a_cep and whose
        /// cep_final is at or above it, by string comparison. CEPs must therefore share one length
        /// and format for the range to hold; for example, 01310100 falls between 01000000 and
        /// 01599999. The range column goes to RetriveAll as a second selector, and the first
        /// returned row wins. No match yields zero, which looks the same as a zero price.
        /// </summary>
        public decimal RetornaValor(string a_cep, Guid Tabela)
        {
            using (TabelaRepository = new YodaRepository<TabelaPrecoDeEntregaItemEntity>())
            {
                var result = TabelaRepository.RetriveAll(x => (x.cep_inicial.CompareTo(a_cep) <= 0 && x.cep_final.CompareTo(a_cep) >= 0) && x.id_tabela_preco_de_entrega == Tabela, x => x.range);

                if (result == null || result.Count == 0)
                    return decimal.Zero;

                return result.FirstOrDefault().valor;
            }
        }

        /// <summary>
        /// Same match as RetornaValor. When nothing matches it returns a new entity whose valor is
        /// 0 instead of null, so callers can read valor without a null check.
        /// </summary>
        public TabelaPrecoDeEntregaItemEntity RetornaItemTabela(string a_cep, Guid Tabela)
        {
            using (TabelaRepository = new YodaRepository<TabelaPrecoDeEntregaItemEntity>())
            {
                var result = TabelaRepository.RetriveAll(x => (x.cep_inicial.CompareTo(a_cep) <= 0 && x.cep_final.CompareTo(a_cep) >= 0) && x.id_tabela_preco_de_entrega == Tabela, x => x.range);

                if (result == null || result.Count == 0)
                    return new TabelaPrecoDeEntregaItemEntity();

                return result.FirstOrDefault();
            }
        }

        public APIResultSet Insert(TabelaPrecoDeEntregaItemEntity a_entity)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaItemNovoAPI());
            }
        }

        public APIResultSet Update(TabelaPrecoDeEntregaItemEntity a_entity)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaItemAlterarAPI());
            }
        }

        public APIResultSet Delete(TabelaPrecoDeEntregaItemEntity a_entity)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaItemExcluirAPI());
            }
        }
    }
}
