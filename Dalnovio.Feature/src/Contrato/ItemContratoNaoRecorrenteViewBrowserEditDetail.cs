/*
 * Grid of a contract's non-recurring items that enriches each row after every refresh.
 * RefreshComplementos runs one SQL query for the contrato property and builds a map from item id
 * to an ItemContratoEntity holding four computed columns. DecorateItem copies those columns onto
 * matching rows before the grid is redrawn. Constraints hide the new button, show the extra button
 * only for partial delivery and exclude items coded FRETE. Prepare sets the extra button's image
 * and lets ItemContratoService add more buttons.
 */
using Dalnovio.Common.Resource;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using Dalnovio.API;

namespace Dalnovio.Feature.Contrato
{
    public class ItemContratoNaoRecorrenteViewBrowserEditDetail : YodaViewBrowserEditDetail<ItemContratoNaoRecorrenteEntity>, IItemContratoBrowserDetail
    {
        public bool entrega_parcial { get; set; }

        public Guid contrato { get; set; }

        public bool visao_logistica { get; set; }

        private Dictionary<Guid, ItemContratoEntity> complementos { get; set; }

        public Guid pedido { get; set; }

        public bool nao_recorrente { get => true; }

        public override string GetCaption() {
            return "Item de Contrato";
        }

        public ItemContratoNaoRecorrenteViewBrowserEditDetail()
        {
            base.AddAfterRefreshAction(DecorateItensContrato, true);
        }

        /// <summary>
        /// Order matters here. The map is reloaded first so rows get current values, and
        /// RefreshData comes last so the grid shows the values just written onto the objects.
        /// </summary>
        private void DecorateItensContrato()
        {   
            RefreshComplementos();

            DataControl.DataSource.Objects().ForEach(this.DecorateItem);
            LayoutView.ControlWrapper.RefreshData();
        }

        /// <summary>
        /// Rows without an entry in the map keep their own values. For a row whose itemcontrato is
        /// in the map, numero_encerramento, prestes_a_cancelar, possui_encerramento and
        /// possui_retirada_troca_aberta are overwritten with the map's values.
        /// </summary>
        private void DecorateItem(ItemContratoEntity item) {
            if (this.GetComplementos().ContainsKey(item.itemcontrato))
            {
                foreach (var attr in new[] { "numero_encerramento", "prestes_a_cancelar", "possui_encerramento", "possui_retirada_troca_aberta"})
                    item.SetPropertyValue(attr, this.GetComplementos()[item.itemcontrato].GetPropertyValue(attr));
            }
        }

        /// <summary>
        /// Loads the map on first use if no refresh has filled it yet.
        /// </summary>
        private Dictionary<Guid, ItemContratoEntity> GetComplementos()
        {
            if (complementos == null)
                RefreshComplementos();

            return complementos;
        }

        private void RefreshComplementos()
        {
            // The first CTE takes the highest negotiation number per service object and
            // npos.itemcontrato pair of the contract, where the funnel state type is absent or not
            // 1. The second CTE keeps that number only for a negotiation with tiponegocio 1 and
            // takes its proposal-object row. The final select links these back to the contract
            // items. prestes_a_cancelar needs a type 1 alteration with status 0 and a recurrent
            // item. possui_retirada_troca_aberta is true only when the service order situacao is
            // 0. Rows are dropped for an order not linked to the object or matching the situacao
            // filters.
            this.complementos =
                SimpleSingleton<YodaSqlConstructorSingleton>
                .GetInstance()
                .GetConstructor()
                .ExecSQL(
                    @"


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
                    new Npgsql.NpgsqlParameter("contrato", contrato)
                )
                .Select(rec => {
                    // Each column is set on the entity under its own name, so the SQL aliases must
                    // match ItemContratoEntity property names. ToDictionary then needs one row per
                    // itemcontrato and throws if the query returns two differing rows for the same
                    // item.
                    ItemContratoEntity item = new ItemContratoEntity();
                    rec.ForEach(t => item.SetPropertyValue(t.Item1, t.Item2));
                    return item;
                }).ToDictionary(item => item.itemcontrato);
        }

        /// <summary>
        /// The extra button's visibility is read from entrega_parcial at this moment, so the
        /// Configure extension must have set it before constraints are registered. The FRETE
        /// condition passes its value as a quoted literal.
        /// </summary>
        public override void RegisterConstraints(ItemContratoNaoRecorrenteEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_extra.Visible = this.entrega_parcial;
            PushCondition(new YodaExpConditionDifferent<ItemContratoNaoRecorrenteEntity>("codigo", "'FRETE'"));
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) {
            return new ItemContratoViewEdit();
        }

        /// <summary>
        /// The image is set after base.Prepare, and ItemContratoService then receives this grid to
        /// add its extra buttons.
        /// </summary>
        public override void Prepare() {
            base.Prepare();
            LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE();
            new ItemContratoService().AdicionarBotoesExtras(this);
        }   

        /// <summary>
        /// Exposes the layout's extra-action popup menu to code outside this class.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu PopupMenuExtra()
        {
            return base.LayoutView.pm_action_extra;
        }

    }
}
