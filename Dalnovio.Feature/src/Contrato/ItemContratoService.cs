/*
 * Adds contract-item actions to the extra popup menu of an item-contract browser and answers
 * contract-type questions for a single item. Each button is created with a click handler from a
 * Make…_Click factory and gets a BeforePopup handler, so its enabled state or visibility is
 * recomputed from the browser every time the menu opens. The removal action opens a modal browser
 * restricted to removable items and calls the controller to remove the checked ones with a typed
 * reason. The partial-delivery action opens the delivery-order form, and both actions refresh the
 * detail browser afterwards.
 */
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Contrato
{
    public class ItemContratoService
    {
        /// <summary>
        /// Each access builds a fresh controller; the BeforePopup handlers therefore query it anew
        /// on every menu opening.
        /// </summary>
        protected ItemContratoController Controller { get { return new ItemContratoController(); } }

        protected ContratoService ContratoSrv { get { return new ContratoService(); } }

        /// <summary>
        /// Returns this so calls can be chained; each call adds one more menu link and one more
        /// BeforePopup handler, so calling it twice on the same browser duplicates the button.
        /// </summary>
        public ItemContratoService AdicionarBotaoDeEntregaParcial(IItemContratoBrowserDetail browser, BarButtonItem btn = null)
        {
            if (btn == null)
                btn = YodaUtilPopupMenu.NewItem("BtnEntregaParcial", !browser.visao_logistica ? "Liberar entrega parcial" : "Criar entrega Parcial", ResourceImage.GetInstance().Feature().TransportSmall(), MakeBtnEntregaParcial_Click(browser));

            browser.PopupMenuExtra().BeforePopup += new CancelEventHandler((object sender, CancelEventArgs e) =>
            {
                // Read at popup time, so the button follows the current entrega_parcial value
                // rather than the value it had when the button was added.
                btn.Visibility = browser.entrega_parcial ? BarItemVisibility.Always : BarItemVisibility.Never;
            });

            browser.PopupMenuExtra().ItemLinks.Add(btn);
                                    
            return this;
        }
        
        public ItemContratoService AdicionarBotaoDeRetirarDiversosItensDoContrato(IItemContratoBrowserDetail browser, BarButtonItem btn = null)
        {
            if (btn == null)
                btn = YodaUtilPopupMenu.NewItem("BtnRetirarItens", "Remover itens do contrato", ResourceImage.GetInstance().ViewForm().RemoveButton(), MakeBtnRetirarItens_Click(browser));

            browser.PopupMenuExtra().BeforePopup += new CancelEventHandler((object sender, CancelEventArgs e) =>
            {
                // The removable items are queried from the controller each time the menu opens, so
                // the enabled state tracks item changes made since the last opening.
                if (Controller.ItensQuePodemSerRetiradosDoContrato(browser.contrato).Count() > 0)
                {
                    btn.Enabled = true;
                    // Screen tips are turned off while enabled, so the explanatory hint set in the
                    // other branch only shows when the button is disabled.
                    browser.PopupMenuExtra().Manager.ShowScreenTipsInMenus = false;
                }

                else
                {
                    btn.Enabled = false;
                    btn.Hint = "Nenhum item disponível para remoção. Para ser removido, o item não pode estar finalizado ou autorizado e não pode ter equipamento vinculado. ";
                    browser.PopupMenuExtra().Manager.ShowScreenTipsInMenus = true;
                }
            });

            browser.PopupMenuExtra().ItemLinks.Add(btn);
            
            return this;
        }

        /// <summary>
        /// Adds the same two buttons as AdicionarBotaoDeRetirarDiversosItensDoContrato and
        /// AdicionarBotaoDeEntregaParcial with default buttons, removal first; combining it with
        /// those methods on one browser adds duplicate links.
        /// </summary>
        public ItemContratoService AdicionarBotoesExtras(IItemContratoBrowserDetail browser)
        {
            BarButtonItem btnRemoverItens = YodaUtilPopupMenu.NewItem("BtnRetirarItens", "Remover itens do contrato", ResourceImage.GetInstance().ViewForm().RemoveButton(), MakeBtnRetirarItens_Click(browser));

            browser.PopupMenuExtra().BeforePopup += new CancelEventHandler((object sender, CancelEventArgs e) =>
            {
                if (Controller.ItensQuePodemSerRetiradosDoContrato(browser.contrato).Count() > 0)
                {
                    btnRemoverItens.Enabled = true;
                    browser.PopupMenuExtra().Manager.ShowScreenTipsInMenus = false;
                }

                else
                {
                    btnRemoverItens.Enabled = false;
                    btnRemoverItens.Hint = "Nenhum item disponível para remoção. Para ser removido, o item não pode estar finalizado ou autorizado e não pode ter equipamento vinculado.";
                    browser.PopupMenuExtra().Manager.ShowScreenTipsInMenus = true;
                }
            });

            browser.PopupMenuExtra().ItemLinks.Add(btnRemoverItens);

            BarButtonItem btnEntregaParcial = YodaUtilPopupMenu.NewItem("BtnEntregaParcial", !browser.visao_logistica ? "Liberar entrega parcial": "Criar entrega Parcial", ResourceImage.GetInstance().Feature().TransportSmall(), MakeBtnEntregaParcial_Click(browser));
            browser.PopupMenuExtra().BeforePopup += new CancelEventHandler((object sender, CancelEventArgs e) =>
            {
                btnEntregaParcial.Visibility = browser.entrega_parcial ? BarItemVisibility.Always : BarItemVisibility.Never;
            });
            browser.PopupMenuExtra().ItemLinks.Add(btnEntregaParcial);
                        
            return this;
        }

        /// <summary>
        /// Creates a layout button when none is given, applies the caller's settings and returns
        /// the same instance.
        /// </summary>
        private SimpleButton DecorateButton(Action<SimpleButton> decorate, SimpleButton btn = null)
        {
            if (btn == null)
                btn = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            decorate(btn);

            return btn;
        }

        private String PegarMotivoDeRetirarItensDoContrato()
        {                
            return Dalnovio.Common.Utils.GUI.InputDialog("Digite o motivo:", "Motivo para retirar os itens do contrato", 300, 100);            
        }
        
        /// <summary>
        /// The returned handler opens a modal browser of the contract's items; the IN list of
        /// removable ids is computed once when the browser is prepared, while the contract
        /// constraint re-reads BrowserDetail.contrato through its lambda.
        /// </summary>
        private ItemClickEventHandler MakeBtnRetirarItens_Click(IItemContratoBrowserDetail BrowserDetail)
        {
            return (object a, ItemClickEventArgs b) => {                                
                YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(new YodaViewCustomBrowser<ItemContratoEntity>
                {
                    CustomCaption = string.Format("Remover itens do contrato"),
                    AfterPrepare = ((Browser) =>
                    {
                        Browser.PushConstraint("contrato", () => BrowserDetail.contrato, true);
                        Browser.PushCondition(new YodaExpConditionIn<ItemContratoEntity>("itemcontrato", StrItensQuePodemSerRetiradosDoContrato(BrowserDetail.contrato)));                        
                    }),
                    AfterInit = ((browser) =>
                    {                        
                        (browser.GetLayoutView() as YodaLayoutViewBaseBrowser).gc_header_menu.Controls.Cast<Control>().ToList().ForEach(c =>
                        {
                            // Hides every header button of the picker so the only action left is
                            // the removal button added below.
                            if (c is BaseButton)
                                (c as BaseButton).Visible = false;
                        });
                        
                        // Refreshes the detail browser whenever the picker closes, including the
                        // close that follows a successful removal.
                        browser.GetLayoutView().GetMainForm().FormClosed += new FormClosedEventHandler((_sender, _e) => BrowserDetail.Refresh());
                        browser.AddButton(DecorateButton(btn =>
                        {
                            btn.Enabled = true;
                            btn.Visible = true;
                            btn.Width = 200;
                            btn.Text = "Retirar itens do contrato";
                            btn.Click += new EventHandler((_Sender, _e) =>
                            {
                                // The selected objects are read first, then the reason dialog is
                                // shown; the reason is asked on every click.
                                Controller.RetirarItensContrato(browser.GetSelectedObjects(), PegarMotivoDeRetirarItensDoContrato())
                                .Act(result => 
                                {                                    
                                    GUI.InfoMessage("Itens removidos com sucesso!");
                                    // Closing the form fires the FormClosed handler above, which
                                    // refreshes the detail browser.
                                    browser.GetLayoutView().GetMainForm().Close();
                                },
                                result => GUI.AlertMessage(result.Mensagem));
                            });
                        }), DockStyle.Right);
                        browser.EnableCheck();
                    })
                }, YodaViewLayoutMode.Desktop).ShowModal(true, 0, 0);
            };
        }

        /// <summary>
        /// The finally block refreshes the detail browser whether the delivery-order form completes
        /// or throws; any exception only produces an alert with its message.
        /// </summary>
        private ItemClickEventHandler MakeBtnEntregaParcial_Click(IItemContratoBrowserDetail BrowserDetail)
        {
            return (object a, ItemClickEventArgs b) =>
            {                
                try
                {
                    new GerarOrdemEntrega(BrowserDetail.contrato, BrowserDetail.pedido, BrowserDetail.nao_recorrente, BrowserDetail.visao_logistica)
                        .CallForm();
                }
                catch (Exception e)
                {
                    GUI.AlertMessage(e.Message);
                }                
                finally
                {
                    BrowserDetail.Refresh();
                }                
            };
        }
                
        /// <summary>
        /// Builds the SQL-style IN list from the removable ids, e.g. two ids a and b give "(" +
        /// quoted a + ", " + quoted b + ")"; with no ids the result is "()".
        /// </summary>
        private String StrItensQuePodemSerRetiradosDoContrato(Guid contrato)
        {
            return String.Format("({0})", string.Join(", ", Controller.ItensQuePodemSerRetiradosDoContrato(contrato).Select(id => id.ToQuotedStr())));
        }

        /// <summary>
        /// Null answers false. When the loaded contract is missing or carries an empty id, falls
        /// back to the item's contrato id, which ContratoService resolves through RetrieveById;
        /// otherwise the loaded contract is used without a lookup.
        /// </summary>
        public Boolean ContratoDeTransferenciaEntreFiliais(ItemContratoEntity ItemContrato)
        {
            if(ItemContrato == null)
                return false;

            if(ItemContrato.Contrato == null || ItemContrato.Contrato.contrato == Guid.Empty)
                return ContratoSrv.ContratoDeTransferencia(ItemContrato.contrato);

            return ContratoSrv.ContratoDeTransferencia(ItemContrato.Contrato);
        }

        /// <summary>
        /// Same fallback as ContratoDeTransferenciaEntreFiliais, but asks whether the contract is
        /// an asset sale.
        /// </summary>
        public Boolean ContratoDeVendaDeAtivos(ItemContratoEntity ItemContrato)
        {
            if(ItemContrato == null)
                return false;

            if(ItemContrato.Contrato == null || ItemContrato.Contrato.contrato == Guid.Empty)
                return ContratoSrv.ContratoDeVendaDeAtivos(ItemContrato.contrato);

            return ContratoSrv.ContratoDeVendaDeAtivos(ItemContrato.Contrato);
        }
    }
}
