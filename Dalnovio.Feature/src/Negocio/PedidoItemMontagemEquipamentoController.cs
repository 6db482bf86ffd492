/*
 * Handles the equipment attached to an order's assembly item. Insert, Update and Delete forward
 * parser payloads through a disposable APIController. RetornaAtivosItemMontagem reads the database
 * to list the service objects reachable from an assembly item, with their serial numbers and
 * contract items.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;
using Dalnovio.Feature.Produto;

#endregion

namespace Dalnovio.Feature.Negocio
{
    internal class PedidoItemMontagemEquipamentoController : YodaController<PedidoItemMontagemEquipamentoEntity>
    {

        public APIResultSet Insert(PedidoItemMontagemEquipamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemEquipamentoNovoAPI());
        }

        public APIResultSet Update(PedidoItemMontagemEquipamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemEquipamentoAlterarAPI());
        }

        public APIResultSet Delete(PedidoItemMontagemEquipamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemEquipamentoExcluirAPI());
        }

        public List<BaseAtivoEntity> RetornaAtivosItemMontagem(System.Guid PedidoItemMontagem)
        {
            var equipRepo = new YodaViewDTO<BaseAtivoEntity>();

            string sqlComando;

            // The joins run from the assembly item to its document item, then to the proposal
            // contract items for that document item, then to the contract items with the same
            // service and contract, and finally to their service objects. DISTINCT ON base object
            // and serial number keeps one row per asset, so for a repeated pair the itemcontrato
            // is whichever row PostgreSQL meets first.
            sqlComando = " SELECT DISTINCT ON (ob.objetoservicobase, ob.numero_serie) " +
                         "        ob.objetoservicobase, " +
                         "        ob.numero_serie, " +
                         "        ic.itemcontrato" +
                         "   FROM locacoes.pedidos_itens_montagem pim" +
                         "   JOIN ns.documentositens di " +
                         "     ON di.documentoitem = pim.documentoitem" +
                         "  JOIN crm.negociospropostasitenscontratos npic " +
                         "    ON npic.id_documento_item = di.documentoitem " +
                         "  JOIN financas.itenscontratos ic " +
                         "    ON ic.servico = npic.item_id" +
                         "    AND ic.contrato = pim.contrato " +
                         "  JOIN servicos.objetosservicos ob " +
                         "    ON ob.objetoservico = ic.objetoservico_id" +
                         "  WHERE pim.item_montagem = @item_montagem ";

            // Rows come back as column-name and value pairs and are copied onto a new
            // BaseAtivoEntity by name, so each selected column fills the property named like it.
            return equipRepo.FillDTOList(SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().
                                                              ExecSQL(sqlComando, new Npgsql.NpgsqlParameter("item_montagem", PedidoItemMontagem)), delegate(List<Tuple<string, object>> res)
            {
                var equip = new BaseAtivoEntity();
                res.ForEach(delegate(Tuple<string, object> field)
                {
                    equip.SetPropertyValue(field.Item1, field.Item2);
                });
                return equip;
            }).ToList();
        }
    }

}
