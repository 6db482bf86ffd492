/*
 * A contract-item detail grid that hides its own add button, leaves out items coded FRETE, and
 * after each refresh enriches every loaded item with closure data taken from one SQL query.
 * RefreshComplementos runs that query for the current contrato, builds one entity per item and
 * keys them by itemcontrato. DecorateItem then copies four properties from that dictionary into
 * the matching grid item, and the grid is redrawn. Callbacks queued through CallbackAfterRefresh
 * are turned into after-refresh actions during Prepare, each receiving this view.
 * EncerramentoPossivel and EmFinalizacao combine flags over the loaded items.
 */
using DevExpress.XtraGrid.Columns;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.Contrato
{
    public class ItemContratoViewBrowserEditDetail : YodaViewBrowserEditDetail<ItemContratoEntity>, IItemContratoBrowserDetail
    {
        public bool entrega_parcial { get; set; }
        public bool visao_logistica { get; set; }
        public Guid contrato { get; set; }
        public Guid pedido { get; set; }
        /// <summary>
        /// Closure data per itemcontrato; stays null until first built, then is rebuilt on every
        /// refresh through DecorateItensContrato.
        /// </summary>
        private Dictionary<Guid, ItemContratoEntity> complementos { get; set; }
        /// <summary>
        /// Each entry pairs a callback with its afterInitToo flag; the list is created lazily by
        /// GetAfterRefreshCallbacks.
        /// </summary>
        private List<Tuple<Action<object>, bool>> AfterRefreshCallbacks { get; set; }

        public bool nao_recorrente => false;

        public void MostrarColunaMontagem(bool a_mostrar)
        {
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Possui montagem", a_mostrar);
        }
        public override string GetCaption()
        {
            return "Item de Contrato";
        }
        public ItemContratoViewBrowserEditDetail()
        {
            // Registered in the constructor so every refresh decorates the items; true sits in the
            // same position that Prepare fills with a callback's afterInitToo flag.
            AddAfterRefreshAction(DecorateItensContrato, true);
        }
        
        public override void RegisterConstraints(ItemContratoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            this.LayoutView.sb_new_record.Visible = false;//Isso é uma visão secundaria, a inclusão é feita através da visão primária
            var sb_extra = this.LayoutView.sb_extra;
            // Prepare later sets the image of this same button.
            sb_extra.Visible = true;  
            // Items whose codigo equals FRETE are never shown in this grid.
            PushCondition(new YodaExpConditionDifferent<ItemContratoEntity>("codigo", "'FRETE'"));
        }
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ItemContratoViewEdit();
        }
        public override void Prepare()
        {
            // Only callbacks queued before this line are converted, and each is wrapped so that it
            // receives this view as its object argument; callbacks added after Prepare stay in the
            // list but are never registered.
            GetAfterRefreshCallbacks().ForEach(t => AddAfterRefreshAction(() => t.Item1(this), t.Item2));
            base.Prepare();
            this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE();
            new ItemContratoService().AdicionarBotoesExtras(this);
        }

        private void DecorateItensContrato()
        {
            // Complements are reloaded first, so the copied values come from the database as it is
            // now and not from an earlier refresh.
            this.RefreshComplementos();
            this.DataControl.DataSource.Objects().ForEach(this.DecorateItem);
            // The values were written straight onto the loaded entities, so the grid is refreshed
            // to show them.
            this.LayoutView.ControlWrapper.RefreshData();
        }


        /// <summary>
        /// An item with no row in the complement query is left untouched, keeping whatever values
        /// it already had for the four properties.
        /// </summary>
        private void DecorateItem(ItemContratoEntity item)
        {
            if (this.GetComplementos().ContainsKey(item.itemcontrato))
            {
                // These names must match the column aliases of the complement query, because the
                // complement entities were filled using those aliases.
                foreach (var prop in new string[] { "numero_encerramento", "prestes_a_cancelar", "possui_encerramento", "possui_retirada_troca_aberta" })
                    item.SetPropertyValue(prop, this.GetComplementos()[item.itemcontrato].GetPropertyValue(prop));
            }
        }
        /// <summary>
        /// Builds the dictionary on first use when no refresh has built it yet.
        /// </summary>
        private Dictionary<Guid, ItemContratoEntity> GetComplementos()
        {
            if (complementos == null)
                this.RefreshComplementos();
            return complementos;
        }

        private void RefreshComplementos()
        {
            // The query takes, for each service object of the contract, the highest deal number
            // among deals whose funnel state is not of tipo 1. It keeps the closure deals
            // (tiponegocio 1) with that number and, for each item, returns that closure's number,
            // whether a closure exists, and whether the service order has situacao 0.
            // prestes_a_cancelar is true when a pending alteration (tipo 1, status 0) exists and
            // the item is recurring. Rows are dropped when the order item has
            // situacao_entregaretirada 2 and the order has situacao 2 or 5.
            this.complementos = ((List<List<Tuple<string, object>>>)SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(@"


        WITH t_encerramento_mais_recente AS (
	        SELECT DISTINCT	
	            npos.id_objetoservico,
                npos.itemcontrato,
		        max(n.numero) as numero
	        FROM financas.contratos c 
	        JOIN financas.itenscontratos ic on (c.contrato = ic.contrato)
	        JOIN servicos.objetosservicos ativo_s on (ativo_s.objetoservico = ic.objetoservico_id) 
	        JOIN crm.negociospropostas_objetosservicos npos ON (
		         (npos.id_objetoservico = ativo_s.objetoservico)
		        AND (npos.contrato = c.contrato)
	        )
	        JOIN crm.negociospropostas np  
	        ON (np.propostaopcao= npos.id_proposta)
	        JOIN crm.negocios n
	        ON n.documento = np.documento
	        left JOIN crm.negociosoperacoesestados noe
	        ON noe.negociooperacaoestado = n.estadofunil
	        LEFT  JOIN servicos.ordensservicos os
		        ON os.negocio_id = n.documento
	        LEFT  JOIN servicos.ordensservicos_categorias osc
		        ON osc.os_categoria = os.os_categoria	
	        where c.contrato = @contrato and ( (noe.tipo IS NULL) or (noe.tipo <> 1) )
	        group by 1,2
        ),
        t_recente as (
	        SELECT
		        enc.numero, 
	            nop.*
	        FROM t_encerramento_mais_recente enc_mais_recente
	        JOIN crm.negocios enc on (
		        enc.numero = enc_mais_recente.numero
		        and enc.tiponegocio = 1 /*encerramento*/
	        )
	        JOIN crm.negociospropostas np on (
		        np.documento = enc.documento
	        )
	        JOIN crm.negociospropostas_objetosservicos nop ON (
		        nop.id_proposta = np.propostaopcao
		        and nop.id_objetoservico = enc_mais_recente.id_objetoservico
	        )
        )

        SELECT DISTINCT	
		        ic.itemcontrato,
                n.numero as numero_encerramento,
                (alteracao.alteracaocontrato IS NOT NULL) AND COALESCE(ic.recorrente, FALSE) AS prestes_a_cancelar,
                ( n.documento IS NOT NULL) AS possui_encerramento,
                coalesce(os.situacao = 0 ,false) AS possui_retirada_troca_aberta
         FROM financas.contratos c 
         JOIN financas.itenscontratos ic on (c.contrato = ic.contrato)
         JOIN servicos.objetosservicos ativo_s on (ativo_s.objetoservico = ic.objetoservico_id) 
         JOIN t_recente ON (
 	        t_recente.id_objetoservico = ativo_s.objetoservico
            and (
                    ( coalesce(t_recente.itemcontrato, ic.itemcontrato) = ic.itemcontrato )
         )
         )
         JOIN crm.negociospropostas_objetosservicos npos ON (
 	             (npos.id_objetoservico = t_recente.id_objetoservico)
                AND (npos.contrato = c.contrato)
	            AND (npos.id = t_recente.id)
         )
        JOIN crm.negociospropostas np ON (
 	            np.propostaopcao = npos.id_proposta
         ) 
         JOIN crm.negocios n  
	        ON (n.documento = np.documento)
 
        left JOIN crm.negociosoperacoesestados noe
            ON noe.negociooperacaoestado = n.estadofunil
         LEFT  JOIN servicos.ordensservicos os
                ON os.negocio_id = n.documento

		 LEFT JOIN servicos.ordensservicosobjetosservicos osos on ( 
			 osos.ordemservico_id = os.ordemservico 
			 and osos.objetoservico_id = npos.id_objetoservico
		 ) 

         LEFT  JOIN servicos.ordensservicos_categorias osc
                ON osc.os_categoria = os.os_categoria
         LEFT JOIN financas.alteracoescontratos alteracao
                ON (alteracao.itemcontrato = ic.itemcontrato)
                AND (alteracao.tipo = 1)
                AND (alteracao.status = 0)
        WHERE c.contrato = @contrato and ((noe.tipo IS NULL) or (noe.tipo <> 1)) and not(coalesce(osos.situacao_entregaretirada = 2 and os.situacao in (2,5),false))
        and (os.ordemservico is null or (os.ordemservico is not null and osos.ordemservico_id is not null))
                ",
            new NpgsqlParameter("contrato", this.contrato)))
              .Select<List<Tuple<string, object>>, ItemContratoEntity>(rec =>
              {
                  // Each row is a list of column-name and value pairs, copied by name into a new
                  // entity. One item can produce several rows, for example one per service order;
                  // after grouping, the row with possui_retirada_troca_aberta true wins, otherwise
                  // the first row is used.
                  var item = new ItemContratoEntity();
                  rec.ForEach(t => item.SetPropertyValue(t.Item1, t.Item2));
                  return item;
              })
              .GroupBy(item => item.itemcontrato)
              .ToDictionary(g => g.Key, g => g.FirstOrDefault(i => Equals(i.GetPropertyValue("possui_retirada_troca_aberta"), true)) ?? g.First());
        }
        /// <summary>
        /// True when at least one loaded item is passivel_de_encerramento; an empty grid gives
        /// false.
        /// </summary>
        public bool EncerramentoPossivel()
        {
            return this.DataControl.DataSource.Objects().Aggregate(
                false,
                (bool acc, ItemContratoEntity item) => acc || item.passivel_de_encerramento
            );
        }
        /// <summary>
        /// True only when every loaded item has emfinalizacao set; an empty grid gives true.
        /// </summary>
        public bool EmFinalizacao()
        {
            return !this.DataControl.DataSource.Objects().Any(item => !item.emfinalizacao);
        }
        private List<Tuple<Action<object>, bool>> GetAfterRefreshCallbacks()
        {
            if (AfterRefreshCallbacks == null)
                AfterRefreshCallbacks = new List<Tuple<Action<object>, bool>>();
            return AfterRefreshCallbacks;
        }

        /// <summary>
        /// Queues a callback that takes effect only if it is added before Prepare runs, since
        /// Prepare converts the list once.
        /// </summary>
        public void CallbackAfterRefresh(Action<object> act, bool afterInitToo = false)
        {
            GetAfterRefreshCallbacks().Add(Tuple.Create(act, afterInitToo));
        }

        /// <summary>
        /// Exposes the extra-actions popup menu of the layout to outside code.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu PopupMenuExtra()
        {
            return this.LayoutView.pm_action_extra;
        }
    }
}
