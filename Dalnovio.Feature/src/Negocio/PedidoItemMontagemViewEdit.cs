/*
 * Edits an assembly item of an order: a billing item picked through a search lookup, a unit value,
 * read-only order and contract references, and a tab holding a detail browser tied to the item's
 * item_montagem. Picking a billing item copies its description and value into the form, and value
 * or quantity edits recompute a hidden total. After an insert or update the stored record is
 * reread, its numero is shown, the field states are reapplied and the detail tab is pointed again
 * at the current item_montagem. Saves go to PedidoItemMontagemController once GetValidator's
 * checks pass.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.ItemFaturamento;
using System;
using System.Windows.Forms;
using System.Linq.Expressions;
using Dalnovio.Feature.Negocio;
using Dalnovio.API;
using DevExpress.XtraTab;
using static Dalnovio.Feature.Negocio.PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail;

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemMontagemViewEdit : YodaViewEdit<PedidoItemMontagemEntity>
    {
        /// <summary>
        /// Returned by GetController, used by every save action and by AtualizarDetalhes to reread
        /// the record after a save.
        /// </summary>
        private PedidoItemMontagemController Controller { get; set; }
        DevExpress.XtraEditors.TextEdit te_numero;
        DevExpress.XtraEditors.SearchLookUpEdit le_itemfaturamento;
        DevExpress.XtraEditors.TextEdit te_itemfaturamento;
        DevExpress.XtraEditors.CalcEdit ce_quantidade;
        DevExpress.XtraEditors.CalcEdit ce_valor;
        DevExpress.XtraEditors.TextEdit te_numero_pedido;
        DevExpress.XtraEditors.TextEdit te_codigo_contrato;
        DevExpress.XtraEditors.CalcEdit ce_valor_total;
        DevExpress.XtraEditors.SearchLookUpEdit le_produto;
        DevExpress.XtraEditors.TextEdit te_produto;
        private bool Constrained { get; set; }        
        private XtraTabControl tc_detalhe;

        private Dalnovio.Feature.ItemFaturamento.ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }
        private PropostaItemViewLookup PropostaItemLookup { get; set; }

        private XtraTabPage tp_detalhe_propostaitemcontrato;
        /// <summary>
        /// Created once in the constructor, attached to tp_detalhe_propostaitemcontrato in
        /// RegisterDetails and given fresh constraints in RegisterDetailsConstraints.
        /// </summary>
        private PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail;

        private Guid Id_ContratoMontagem { get; set; }

        public PedidoItemMontagemViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new PedidoItemMontagemController();
            this.Constrained = false;

            this.PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail = new PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail();
        }

        public override YodaController<PedidoItemMontagemEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_numero = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_numero, 100);

            this.le_itemfaturamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_itemfaturamento = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_itemfaturamento, 300);

            this.ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_quantidade.Properties.MaxLength = 20;
            // Quantity and value both recompute the total when their value changes, even though
            // the quantity and total editors are hidden.
            this.ce_quantidade.Properties.EditValueChanged += AtualizaTotal_OnChange;
            ce_quantidade.Visible = false;

            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_valor.Properties.MaxLength = 20;
            this.ce_valor.Properties.EditValueChanged += AtualizaTotal_OnChange;

            this.te_numero_pedido = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_numero_pedido, 100);

            this.te_codigo_contrato = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo_contrato, 100);

            this.ce_valor_total = LayoutControlComponentDesigner.CalcEdit().Create();
            // The total is computed, not typed: it is disabled, hidden and filled only by
            // AtualizaTotal_OnChange.
            this.ce_valor_total.Enabled = false;
            ce_valor_total.Visible = false;

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            // The tab control's only page, linked to the detail browser in RegisterDetails.
            this.tp_detalhe_propostaitemcontrato = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Itens da montagem");
        }

        /// <summary>
        /// Runs when the billing item lookup changes; a_entity is the picked item.
        /// </summary>
        private void EventItemMontagem_ItemFaturamento_OnChanged(ItemFaturamentoEntity a_entity)
        {
            // The description editor is written only when its text differs from the item's
            // description.
            if (a_entity.descricao != this.te_itemfaturamento.Text)
            {
                this.te_itemfaturamento.Text = a_entity.descricao;
            }

            // Setting ce_valor raises AtualizaTotal_OnChange, so the total follows the new item's
            // value.
            this.ce_valor.EditValue = a_entity.valor;
            // The description is stored on the current entity too, not only shown in the editor.
            this.GetCurrent().descricao = a_entity.descricao;
        }
    

        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            this.SetRegisterEvent(() =>
            {
                // Registration checks for the lookup first, since ItemFaturamentoLookup exists
                // only after ConfigureLookups.
                if (this.ItemFaturamentoLookup != null)
                {
                    this.ItemFaturamentoLookup.RegisterEventOnChanged(EventItemMontagem_ItemFaturamento_OnChanged);
                }
            });

            this.SetUnregisterEvent(() =>
            {
                this.ItemFaturamentoLookup.ClearEvents();
            });
        }

        private void AtualizaTotal_OnChange(object sender, EventArgs e)
        {
            this.ce_valor_total.UpdateUI(() =>
            {
                // A null value or quantity counts as 0 and is written back to its editor so the
                // parse below always has a number; that write raises this handler again before the
                // outer call goes on.
                if (this.ce_valor.EditValue == null)
                    this.ce_valor.EditValue = 0;
                if (this.ce_quantidade.EditValue == null)
                    this.ce_quantidade.EditValue = 0;

                // Both values pass through their string form into decimal: value 12.5 with
                // quantity 4 gives a total of 50.
                decimal total = decimal.Parse(this.ce_valor.EditValue.ToString()) * decimal.Parse(this.ce_quantidade.EditValue.ToString());
                this.ce_valor_total.EditValue = total;
            });
        }
        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows are filled: number, billing item with its description beside it, value
            // with the order and contract references, and the detail tab.
            this.LayoutViewEdit.AddRows(7);
            this.LayoutViewEdit.GetRow()
                .NewItem(te_numero, 1, 4, 1, true).SetItemText("Número", true, false)
                .BackToRow()
            .BackToLayoutControl()

                .GetRow()
                .NewItem(le_itemfaturamento, 1, 4, 1, true).SetItemText("Item de Faturamento", true, false)
                .BackToRow()
                .NewItem(te_itemfaturamento, 5, 8, 1, true)
                .BackToRow()
            .BackToLayoutControl()

                .GetRow()
                .NewItem(ce_valor, 1, 4, 1, true).SetItemText("Valor", true, false)
                .BackToRow()
                .NewItem(te_numero_pedido, 5, 4, 1, true).SetItemText("Número do Pedido", true, false)
                .BackToRow()
                .NewItem(te_codigo_contrato, 9, 4, 1, true).SetItemText("Código do Contrato", true, false)
                .BackToRow()
            .BackToLayoutControl();

            // The tab row is added outside the main chain and spans the full width; Build then
            // lays out all rows.
            this.LayoutViewEdit.GetRow()
                .NewItem(this.tc_detalhe, 1, 12, 1, true);

            this.LayoutViewEdit.Build();

            return this.LayoutViewEdit;
        }

        public override void Bind(PedidoItemMontagemEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(te_numero, "numero");

            // Binds through the lookup object, so ConfigureLookups has to run before Bind.
            this.BindTo(this.ItemFaturamentoLookup, "ItemFaturamento");

            // Quantity is bound even though its editor is hidden, so its value still reaches the
            // entity and the total.
            this.BindTo(ce_quantidade, "quantidade");

            this.BindTo(ce_valor, "valor_unitario");

            this.BindTo(te_numero_pedido, "numero_pedido");

            this.BindTo(te_codigo_contrato, "codigo_contrato");
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Built over the lookup editor and its description box; the change handler from
            // RegisterAndUnregisterEvents is attached to this object.
            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this, le_itemfaturamento, te_itemfaturamento);
        }

        public override void RegisterRequestsActions()
        {
            // Each cast uses as, so a sender of another type reaches the controller as null.
            this.RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as PedidoItemMontagemEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => Controller.Update(a_sender as PedidoItemMontagemEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as PedidoItemMontagemEntity), YodaViewAutoSaveRule.Delete);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as PedidoItemMontagemEntity), YodaViewAutoSaveRule.Delete);

            // Pós-insert
            this.RegisterRequestEvent(
                (YodaViewAutoSaveAction)delegate (Object a_sender)
                {
                    // The record is reread and the detail tab rebound after the insert; the fixed
                    // OK result reports the step as done.
                    this.AtualizarDetalhes();

                    return new APIResultSet() { Codigo = "OK" };
                },
                YodaViewAutoSaveRule.AfterInsert
            );

            // Pós-update
            this.RegisterRequestEvent(
                (YodaViewAutoSaveAction)delegate (Object a_sender)
                {
                    // Same refresh as after an insert, so numero and the detail tab stay in step
                    // with the stored record.
                    this.AtualizarDetalhes();

                    return new APIResultSet() { Codigo = "OK" };
                },
                YodaViewAutoSaveRule.AfterUpdate
            );
        }

        /// <summary>
        /// Rereads the saved record from the current entity, copies its stored numero into the
        /// current entity and shows it in te_numero; when the reread yields null, numero is left
        /// alone but the field states and detail constraints are still refreshed.
        /// </summary>
        public void AtualizarDetalhes()
        {
            PedidoItemMontagemEntity pedidoItemMontagemTemp = this.Controller.RetriveByID(this.GetCurrent());
                    
            if (pedidoItemMontagemTemp != null)
            {
                this.GetCurrent().numero = pedidoItemMontagemTemp.numero;
                this.te_numero.UpdateUI(() =>
                {
                    this.ParserFrom(te_numero);
                });
            }

            // Calling OnChangedCurrent reapplies the disabled states of the reference fields for
            // the refreshed entity.
            this.OnChangedCurrent(this.Current);

            // Points the detail tab again at the current item_montagem.
            this.RegisterDetailsConstraints();
        }


        public override void RegisterDetails(PedidoItemMontagemEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // The detail browser is shown inside the Itens da montagem tab page.
            this.RegisterDetail(tp_detalhe_propostaitemcontrato, PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail);
        }

        public override void OnChangedCurrent(PedidoItemMontagemEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Number and the item, order and contract references are shown but disabled, so they
            // can't be edited here; numero comes from the stored record after a save.
            te_numero.Enabled = false;
            
            te_itemfaturamento.ReadOnly = false;
            te_itemfaturamento.Enabled = false;

            te_numero_pedido.ReadOnly = false;
            te_numero_pedido.Enabled = false;

            te_codigo_contrato.ReadOnly = false;
            te_codigo_contrato.Enabled = false;

            if (entity != null && !Constrained)
            {
                Guid documento = entity.documento;

                PropostaEntity propostaAtual = new PropostaController().RetriveOne(proposta => proposta.documento == documento);
            }
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // Clearing first keeps repeated calls, one after each save, from stacking constraints.
            this.PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail.Constraints.Clear();

            PedidoItemMontagemPropostaItemContratoEntity constraint = new PedidoItemMontagemPropostaItemContratoEntity();
            // The lambda reads the current item_montagem each time it is evaluated, so the detail
            // follows whichever record is current.
            this.PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail.PushConstraint("id_item_montagem", () => this.GetCurrent().item_montagem, true);


            // obterdadosmontagem likewise gives the detail browser the current item_montagem on
            // demand.
            this.PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail.obterdadosmontagem = () => { return this.GetCurrent().item_montagem;  };
        }

        public override string GetCaption()
        {
            return "Montagem";
        }

        public override YodaValidator<PedidoItemMontagemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<PedidoItemMontagemEntity> validator = base.GetValidator(a_autoSaveAction);

            // Predicates describe the failing case; a delete skips these field checks.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // A null or empty billing item is rejected, and value and quantity must both be
                // above zero.
                validator.Push(this.le_itemfaturamento, x => x.itemfaturamento == null || x.itemfaturamento == Guid.Empty, "O item de faturamento é obrigatório");
                validator.Push(this.ce_valor, x => x.valor_unitario <= 0, "O valor é obrigatório");
                validator.Push(this.ce_quantidade, x => x.quantidade <= 0, "A quantidade é obrigatória");
            }

            return validator;
        }
    }
}
