/*
 * Reads and writes expedition orders. Update and delete send API payloads built by the entity's
 * parser methods through a fresh APIController. The trip and contract lookups build raw SQL, run
 * it on the shared SQL constructor and map the returned rows to entities. The three trip lookups
 * link an order to a trip by joining the order's documento to the trip link's ordemservico_id,
 * then filter by a status value written into the SQL as its integer form.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoController : YodaController<OrdemExpedicaoEntity>
    {
        /// <summary>
        /// The API result is returned unchanged, so callers must test it with HasError themselves.
        /// </summary>
        public APIResultSet Update(OrdemExpedicaoEntity a_entity)
        {
            // A new APIController is created and disposed on each call; nothing is kept between
            // calls.
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToOrdemExpedicaoAlterarPI());
            }
        }

        /// <summary>
        /// Only the key is sent, so unsaved edits to other fields have no effect on deletion.
        /// </summary>
        public APIResultSet Delete(OrdemExpedicaoEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToOrdemExpedicaoExcluirPI());
            }
        }

        /// <summary>
        /// Lists assets that are waiting for expedition and are already packed in a volume for
        /// orders linked to the trip, sorted by serial number. DISTINCT removes duplicates caused
        /// by the joins.
        /// </summary>
        public List<BaseAtivoEntity> ReturnAtivosByViagem(Guid a_viagem)
        {
            // The constructor comes from a singleton, so every lookup in this class runs on the
            // same instance.
            var yodaSqlConstructor = Dalnovio.Common.Utils.SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            // The empty DTO of the target type goes into ParserFromReader together with the rows.
            YodaViewDTO<BaseAtivoEntity> t_dto = new YodaViewDTO<BaseAtivoEntity>();

            // The join chain is asset to expedition item by objetoservicobase, item to order by
            // ra, and order to trip link by documento. The trip id is embedded as a quoted
            // literal. The asset filter uses SituacaoAtivo.Separado, not the item status, and
            // items without a volume are excluded.
            string sql = " SELECT DISTINCT " +
                         " t1.objetoservicobase as \"t1.objetoservicobase\", " +
                         " t1.numero_serie as \"t1.numero_serie\" " +
                         " FROM servicos.objetosservicosbase AS t1 " +
                         " JOIN estoque.ra_itens ri on(ri.objetoservicobase = t1.objetoservicobase) " +
                         " JOIN estoque.ra on (ra.ra = ri.ra) " +
                         " JOIN servicos.viagensobjetosservicosbase vosos on(vosos.ordemservico_id = ra.documento) " +
                         "  WHERE ri.volume is not null and vosos.viagem = " + a_viagem.ToString().ToQuotedStr()
                                              + " AND t1.situacao = " + ((Int32)SituacaoAtivo.Separado).ToString()
                                              + " order by t1.numero_serie ";


            // Each inner list holds one row as name and value tuples, keyed by the t1. aliases
            // chosen above.
            List<List<Tuple<string, object>>> records = yodaSqlConstructor.ExecSQL(sql);

            var list = records.ParserFromReader<BaseAtivoEntity>(t_dto);

            return list;
        }
        /// <summary>
        /// Lists the numbers of volumes that hold separated items of orders linked to the trip.
        /// </summary>
        public List<VolumeEntity> ReturnVolumesByViagem(Guid a_viagem)
        {
            var yodaSqlConstructor = Dalnovio.Common.Utils.SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            YodaViewDTO<VolumeEntity> t_dto = new YodaViewDTO<VolumeEntity>();

            // Volumes are joined to items by volume number. This query filters on the item status
            // (SituacaoOrdemExpedicaoItem.Separado) rather than on the asset situation, so a
            // volume appears once it has at least one separated item of the trip.
            string sql = " SELECT DISTINCT " +
                         " t1.numero as \"t1.numero\" " +
                         "FROM estoque.volumes AS t1 " +
                         "JOIN estoque.ra_itens ri on(ri.volume = t1.numero) " +
                         "JOIN estoque.ra on (ra.ra = ri.ra) " +
                         "JOIN servicos.viagensobjetosservicosbase vosos on(vosos.ordemservico_id = ra.documento) " +
                         " WHERE vosos.viagem = " + a_viagem.ToString().ToQuotedStr()
                                              + " AND ri.status = " + ((Int32)SituacaoOrdemExpedicaoItem.Separado).ToString() + " order by t1.numero";


            List<List<Tuple<string, object>>> records = yodaSqlConstructor.ExecSQL(sql);

            var list = records.ParserFromReader<VolumeEntity>(t_dto);

            return list;
        }

        /// <summary>
        /// Lists separated items of the trip's orders; rescheduled trip links are excluded in the
        /// join.
        /// </summary>
        public List<OrdemExpedicaoItemEntity> ReturnOrdemExpedicaoItemByViagem(Guid a_viagem)
        {
            var yodaSqlConstructor = Dalnovio.Common.Utils.SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            YodaViewDTO<OrdemExpedicaoItemEntity> t_dto = new YodaViewDTO<OrdemExpedicaoItemEntity>();

            // This uses the same chain as the other trip queries, but the trip link must also have
            // reagendado false. Without that condition, an order linked to the trip through a
            // rescheduled entry would still be listed.
            string sql = " SELECT DISTINCT " +
                         " t1.ra as \"t1.ra\", " +
                         " t1.objetoservicobase as \"t1.objetoservicobase\", " +
                         " t1.ra_item as \"t1.ra_item\", " +
                         " t1.ordemservicoobjetoservico as \"t1.ordemservicoobjetoservico\" " +
                         " FROM estoque.ra_itens t1 " +
                         " JOIN estoque.ra as ra on (t1.ra = ra.ra) " +
                         " JOIN servicos.viagensobjetosservicosbase vosos on(" +
                                "vosos.ordemservico_id = ra.documento" +
                                " and not reagendado" +
                            ")" +
                         " WHERE vosos.viagem = " + a_viagem.ToString().ToQuotedStr()
                                              + " AND t1.status = " + ((Int32)SituacaoOrdemExpedicaoItem.Separado).ToString();


            List<List<Tuple<string, object>>> records = yodaSqlConstructor.ExecSQL(sql);

            var list = records.ParserFromReader<OrdemExpedicaoItemEntity>(t_dto);

            return list;
        }

       
        /// <summary>
        /// Returns the proposal option document for a contract item, or Guid.Empty if ExecSQL
        /// returns null or an empty result set.
        /// </summary>
        public Guid ReturnIDPropostaOpcaoByItemCotrato(Guid a_itemContrato)
        {
            var yodaSqlConstructor = Dalnovio.Common.Utils.SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            try
            {
                // The query walks from contract item to proposal link by id_item_faturamento, then
                // to the proposal by propostaopcao. The inner joins drop contract items that have
                // no proposal, and more than one row can match.
                string sql = @"select npic.id_documento
                     FROM financas.itenscontratos ic
                     inner join crm.negociospropostasitenscontratos npic on (npic.propostaitemcontrato = ic.id_item_faturamento)
                     join crm.negociospropostas np on (np.propostaopcao = npic.id_documento)
                     where ic.id_item_faturamento = " + a_itemContrato.ToString().ToQuotedStr();

                var records = yodaSqlConstructor.ExecSQL(sql);

                // Only the first column of the first row is used. For example, rows g1 and g2
                // return g1, and any later rows are ignored.
                if (records != null && records.Count > 0)
                    return (Guid)records[0][0].Item2;
                else
                    return Guid.Empty;
            }
            catch (Exception e)
            {
                // Rethrowing with `throw e` resets the stack trace to this method.
                throw e;
            }
        }
    }
}
