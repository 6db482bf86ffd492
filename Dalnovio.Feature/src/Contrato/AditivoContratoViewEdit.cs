/*
 * Provides the edit screen for a contract amendment, which is a NegocioEntity saved with aditivo =
 * true. CreateComponents builds the controls, ConfigureLookups and Bind attach them to the entity,
 * and GetLayout arranges the header, the items tab and the total label. When the current record
 * changes, OnChangedCurrent loads the contract's original record and turns it into a new
 * amendment. The discount button opens a modal dialog, computes the discount, applies it through
 * PropostaItemOfertaController, forces an Update save and refreshes the items and the total. The
 * item detail is limited to the current proposal's option, and it recomputes the total whenever
 * its rows change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Negocio;
using DevExpress.XtraEditors;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.API;
using System.Windows.Forms;
using DevExpress.XtraTab;
using System.Linq.Expressions;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
namespace Dalnovio.Feature.Contrato
{
    public class AditivoContratoViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// The Insert and Update actions and GetController all use this single controller instance.
        /// </summary>
        private NegocioController Controller
        {
            get;
            set;
        }
        private TabelaDePrecoViewLookup TabelaDePrecoLookup
        {
            get;
            set;
        }
        private SearchLookUpEdit le_tabela_de_preco
        {
            get;
            set;
        }
        private TextEdit te_tabela_de_preco
        {
            get;
            set;
        }
        private TextEdit te_contrato_orig
        {
            get;
            set;
        }
        /// <summary>
        /// Created in the constructor because RegisterDetails and RegisterDetailsConstraints both
        /// use it before the screen is shown.
        /// </summary>
        private PropostaItemViewBrowserEditDetail ItemViewDetail
        {
            get;
            set;
        }
        private XtraTabPage tp_itens
        {
            get;
            set;
        }
        private XtraTabControl tc_geral
        {
            get;
            set;
        }

        /// <summary>
        /// Hosts the item detail view; GetLayoutItens places it full width inside the Itens tab.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panel_itens;
        private DevExpress.XtraEditors.SimpleButton btn_aplicar_desconto
        {
            get;
            set;
        }
        private DevExpress.XtraEditors.LabelControl lc_desconto
        {
            get;
            set;
        }
        private DevExpress.XtraEditors.LabelControl lc_Totalizador
        {
            get;
            set;
        }
        public override string GetCaption()
        {
            return "Aditivo de contrato";
        }

        public AditivoContratoViewEdit() : base("No caption defined.")
        {
            Controller = new NegocioController();
            ItemViewDetail = new PropostaItemViewBrowserEditDetail();
        }
        public override void CreateComponents()
        {
            base.CreateComponents();

            // The tab control takes the tall middle row of the main layout, and the Itens tab
            // receives the layout built by GetLayoutItens.
            tc_geral = Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            tp_itens = Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(tc_geral, "Itens");

            te_contrato_orig = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            te_tabela_de_preco = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);

            // The search lookup is paired with te_tabela_de_preco in ConfigureLookups, so both
            // must exist before that call.
            le_tabela_de_preco = Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            panel_itens = new PanelControl();
            panel_itens.Dock = System.Windows.Forms.DockStyle.Fill;
            btn_aplicar_desconto = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar Desconto", null);
            // The click opens the modal discount dialog built in MontaTelaDesconto.
            btn_aplicar_desconto.Click += new EventHandler(EventDescontoOnClick); 
            lc_desconto = Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_desconto.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            lc_Totalizador = Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_Totalizador.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            lc_Totalizador.Font = new System.Drawing.Font(lc_Totalizador.Font.FontFamily, 10, System.Drawing.FontStyle.Bold);
            lc_Totalizador.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lc_Totalizador.AutoSizeInLayoutControl = true;

        }
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Must run after CreateComponents, because it passes the lookup editor and its
            // companion text box, which are created there.
            TabelaDePrecoLookup = new TabelaDePrecoViewLookup(this, le_tabela_de_preco, te_tabela_de_preco);
        }
        public override void RegisterDetails(NegocioEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            // The item detail is drawn inside panel_itens, so that panel must already exist.
            RegisterDetail(panel_itens, ItemViewDetail);
        }
        public override void Bind(NegocioEntity a_entity)
        {
            base.Bind(a_entity);
            // The lookup writes the chosen price table to TabelaDePreco, and the text box edits
            // numero_contrato.
            BindTo(TabelaDePrecoLookup, "TabelaDePreco");
            BindTo(te_contrato_orig, "numero_contrato");
        }
        /// <summary>
        /// Builds the items tab: one row with the discount button and the discount label, and one
        /// row with the items panel. The number pairs appear to be start column and span, and each
        /// row's spans add up to 12 (3 + 9, then 12).
        /// </summary>
        void GetLayoutItens()
        {
            var layout = new Framework.TableLayoutControl.TableLayoutControlDesigner(2, true);
            // The discount label is styled and reset to zero here, so each layout build starts by
            // showing no discount until one is applied.
            lc_desconto.Font = new System.Drawing.Font(lc_desconto.Font.FontFamily, 10, System.Drawing.FontStyle.Bold);
            lc_desconto.Padding = new Padding(0, 2, 0, 0);
            lc_desconto.Text = "Desconto aplicado: 0,00";
            lc_desconto.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lc_desconto.AutoSizeInLayoutControl = true;

            layout.GetRow()
            .NewItem(btn_aplicar_desconto, 1, 3).SetItemText(string.Empty, false)
            .BackToRow()
            .NewItem(lc_desconto, 4, 9).SetItemText(string.Empty, false)
            .BackToRow()
            .BackToLayoutControl()
            .GetRow()
            .NewItem(panel_itens, 1, 12).SetItemText(string.Empty, false)
            .BackToRow()
            .BackToLayoutControl()
            .Build();
            // The built layout goes into the Itens tab page, not into the main layout.
            tp_itens.Controls.Add(layout.Layout);

        }
        public override TableLayoutControlDesigner GetLayout()
        {

            // Three rows: contract number (span 4) beside the price table (span 8), the tab
            // control at a fixed height of 370, and the total label in the right-hand columns.
            LayoutViewEdit
                .AddRows(3);
            lc_Totalizador.Text = "Total: 0,00";
            LayoutViewEdit
                .GetRow()
                .NewItem(te_contrato_orig, 1, 4).SetItemText("Contrato Original", true)
                .BackToRow()
                .NewItem(le_tabela_de_preco, 5, 8).SetItemText("Tabela de Preço", true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(tc_geral, 1, true).SetRowHeight(370).SetItemText(string.Empty, false)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(lc_Totalizador, 10,3).SetItemText(string.Empty, false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            // The items tab is filled only after the main layout is built, and this call also
            // applies the discount label's formatting.
            GetLayoutItens();
            return LayoutViewEdit;
        }
        public override void RegisterRequestsActions()
        {
            // After the insert, the saved proposal is reloaded by document so that the item
            // constraints, which read Proposta.propostaopcao, point at the stored proposal.
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                var response = Controller.Insert(a_sender as NegocioEntity);
                var current = GetCurrent();
                GetCurrent().Proposta = new PropostaController().RetriveOne(x => x.documento == current.documento);
                return response;
            }), YodaViewAutoSaveRule.Insert);
            // An update only saves the entity; the discount flow forces this action to persist
            // desconto_total.
            RegisterRequestEvent(new YodaViewAutoSaveAction(
                (a_sender ) =>
                {
                    var r = Controller.Update(a_sender as NegocioEntity);
                    return r;
                }), YodaViewAutoSaveRule.Update);
        }
        /// <summary>
        /// Only id_contrato is taken from a_entity. The method loads that contract's original
        /// record (aditivo false) and gives it a fresh PropostaEntity holding just the billing and
        /// delivery addresses of the matching proposal option. It then resets the identity fields
        /// and sets the record as current, so a save stores a new amendment seeded from the
        /// original.
        /// </summary>
        public override void OnChangedCurrent(NegocioEntity a_entity)
        {
            var negocio = new NegocioController().RetriveOne(x => x.id_contrato == a_entity.id_contrato && x.aditivo == false);
            negocio.Proposta = new PropostaEntity();
            PropostaEntity prop = new PropostaController().RetriveOne(x => x.documento == negocio.documento);

            EnderecoController enderecoController = new EnderecoController();
            List<EnderecoEntity> enderecoProposta = new EnderecoController().RetriveAll(x => x.id_proposta == prop.propostaopcao);
            // FirstOrDefault leaves the address null when the option has no address of that type.
            if (enderecoProposta.Count > 0) negocio.Proposta.EnderecoCobranca = enderecoProposta.Where(x => x.tipoendereco == TipoEndereco.Cobranca).FirstOrDefault();
            if (enderecoProposta.Count > 0) negocio.Proposta.EnderecoEntrega = enderecoProposta.Where(x => x.tipoendereco == TipoEndereco.Entrega).FirstOrDefault();
               
            // The document, funnel stage and number are cleared so the amendment is not tied to
            // the original's document, stage or number; the discount restarts at 0.
            negocio.documento = new Guid();
            negocio.estadofunil = null;
            negocio.numero = null;
            negocio.aditivo = true;
            negocio.desconto_total = 0;
            negocio.complemento = "";
            SetCurrent(negocio);
        }

        public void EventDescontoOnClick(Object Sender, EventArgs e)
        {
            MontaTelaDesconto();
        }
        /// <summary>
        /// Builds and shows a modal discount dialog. Only the Aplicar button sets informou, so
        /// closing the window or pressing Cancelar changes nothing.
        /// </summary>
        private void MontaTelaDesconto()
        {
            var frm = new Form();
            frm.Text = "Desconto";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MaximizeBox = false;
            frm.MinimizeBox = false;
            var textEditValor = new CalcEdit();
            var btn_Aplicar = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar", null);
            var btn_Cancelar = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar", null);
            var informou = false;
            btn_Cancelar.Click += (a, b) => frm.Close();
            btn_Aplicar.Click += (a, b) =>
            {
                informou = true;
                frm.Close();
            };

            var layout = new Framework.TableLayoutControl.TableLayoutControlDesigner(3, true);

            // Index 0 is Porcentagem and index 1 is Valor; index 0 is selected by default further
            // down.
            var rgTipoDesconto = Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().Create(2);
            var item1 = Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroupItem().Create("Porcentagem");
            var item2 = Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroupItem().Create("Valor");
            Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().AddControl(rgTipoDesconto, item1);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().AddControl(rgTipoDesconto, item2);



            layout.GetRow().NewItem(rgTipoDesconto, 1, 12).SetItemText("Tipo de desconto", true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow().NewItem(textEditValor, 1, 6).SetItemText(string.Empty, false)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(btn_Aplicar, 1, 6)
                .SetItemText(string.Empty, false)
                .BackToRow()
                .NewItem(btn_Cancelar, 7, 6)
                .SetItemText(string.Empty, false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            rgTipoDesconto.SelectedIndex = 0;
            frm.Height = 200; frm.Height = 200;
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Controls.Add(layout.Layout);
            // Focus goes to the value field so the user can type the amount straight away.
            frm.Load += (a, b) =>
            {
                textEditValor.Focus();
            };
            // ShowDialog blocks, so the code below runs only after the dialog closes.
            frm.ShowDialog();
            if (informou)
            {
                var negocio = GetCurrent();
                // With Valor, the typed amount becomes the total discount as it is.
                if (rgTipoDesconto.SelectedIndex == 1)
                {
                    //Desconto por valor
                    negocio.desconto_total = (double)textEditValor.Value;
                }
              
                else //por porcentagem
                {
                    //calcular o total dos itens da familia
                    var totalValorFamilia = new PropostaItemFaturamentoController().RecuperaValorTotalPropostaPorFamilia(negocio.documento);

                    // With Porcentagem, the percent is applied to the family total: for example,
                    // 1500.00 × 10 / 100 = 150.00, then rounded to 2 decimals.
                    decimal valoDesconto = totalValorFamilia * textEditValor.Value / 100;
                    negocio.desconto_total = Math.Round((double)valoDesconto, 2);
                }
                if (negocio.desconto_total == null)
                {
                    GUI.AlertMessage("Informe o valor do desconto!");
                    return;
                }
               

                var controllerItemOferta = new PropostaItemOfertaController();
                // The amendment, with desconto_total set, is passed on so the discount can be
                // applied over the offer items.
                controllerItemOferta.ConcedeDesconto(negocio);

                // F2 formats the discount with two decimals, for example 150 becomes 150.00.
                lc_desconto.Text = "Desconto total: " + ((double)negocio.desconto_total).ToString("F2");
                GetCurrent().SetPropertyValue("desconto_total" ,negocio.desconto_total);
                SetCurrent(negocio);
                // Forces the registered Update action, so the new desconto_total is saved through
                // Controller.Update.
                ForceRequestAction(YodaViewAutoSaveRule.Update);

                // The items are refreshed first, and then the total is recomputed from the stored
                // family total through UpdateUI.
                ItemViewDetail.Refresh();

                lc_Totalizador.UpdateUI( () =>
                {
                    lc_Totalizador.Text = "Valor total: " + new PropostaItemFaturamentoController().RecuperaValorTotalPropostaPorFamilia(GetCurrent().documento).ToString("F2");
                    lc_Totalizador.Refresh();
                });
                GUI.InfoMessage("Desconto Aplicado!");

            }


        }
        /// <summary>
        /// The framework uses this controller for operations outside the registered save actions.
        /// </summary>
        public override YodaController<NegocioEntity> GetController()
        {
            return Controller;
        }
        /// <summary>
        /// The item detail lists only rows whose id_documento_associado equals the current
        /// proposal's propostaopcao and whose linha_tipo is 2. The ?. operator yields null when no
        /// Proposta is attached.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var entity = new PropostaItemEntity();

            ItemViewDetail
            .PushConstraint("id_documento_associado", () => GetCurrent().Proposta?.propostaopcao, true)
            .PushConstraint("linha_tipo", () => 2, false);

            // This callback runs when the details change. It recomputes the total label from the
            // stored family total and reports success with code OK.
            ItemViewDetail.atualizadetails = new PropostaItemViewBrowserEditDetail.AtualizaDetails(() => {
                lc_Totalizador.UpdateUI(() =>
                {
                    lc_Totalizador.Text = "Valor total: " + new PropostaItemFaturamentoController().RecuperaValorTotalPropostaPorFamilia(GetCurrent().documento).ToString("F2");
                    lc_Totalizador.Refresh();
                });
                return new API.APIResultSet() { Codigo = "OK" };
            });
        }
    }
}
