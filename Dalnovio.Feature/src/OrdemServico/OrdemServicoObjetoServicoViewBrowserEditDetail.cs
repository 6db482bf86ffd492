/*
 * Detail grid of the equipment on a service order. Each edit form it builds receives the freight
 * item, the pickup-freight flag and a flag for extra fields, which depends on the order's
 * category. Deletion goes to OrdemServicoObjetoServicoController. After every insert, update or
 * delete, the caller-supplied atualizadetails delegate runs. Prepare toggles the freight-value
 * column and, together with AddBtnPaineisRA, places the extra panel buttons in the extra menu
 * once.
 */
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoObjetoServicoViewBrowserEditDetail : YodaViewBrowserEditDetail<OrdemServicoObjetoServicoEntity>
    {
        /// <summary>
        /// Copied into every edit form that GetViewEdit creates, so changing it affects only forms
        /// created afterwards.
        /// </summary>
        public Guid ItemFrete;
        public delegate APIResultSet AtualizaDetails();
        /// <summary>
        /// Invoked after each insert, update and delete. It must be assigned before any of those
        /// saves, because invoking a null delegate throws NullReferenceException.
        /// </summary>
        public AtualizaDetails atualizadetails;
        public bool calcular_frete_retirada;

        private List<BarButtonItem> BtnPaineisRA { get; set; }
        private bool MontouBotoesPaineisRA { get; set; }
        public bool UtilizaTabelaDeFretePorProduto { get; set; }
        /// <summary>
        /// Reads the per-product price-table setting from configuration. The other constructor
        /// takes this value from the caller instead.
        /// </summary>
        public OrdemServicoObjetoServicoViewBrowserEditDetail()
        {
            this.UtilizaTabelaDeFretePorProduto = new Configuracoes.ConfiguracoesController().UtilizaTabelaDePrecoPorProduto();
        }

        public OrdemServicoObjetoServicoViewBrowserEditDetail(bool UtilizaTabelaFrete)
        {
            this.UtilizaTabelaDeFretePorProduto = UtilizaTabelaFrete;
            MontouBotoesPaineisRA = false;
        }

        public override string GetCaption()
        {
            return "Equipamentos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            OrdemServicoObjetoServicoEntity oos = a_entity as OrdemServicoObjetoServicoEntity;
            // With no entity or no produto_id the flag is true. Otherwise it is true only when the
            // order's category is EntregaTroca; for example, a row with a product on an order of
            // any other category gets false.
            bool mostrar = (oos != null && oos.produto_id != null) ? new OrdemServicoController().GetCategoria(oos.ordemservico_id) == OrdemServicoCategoria.EntregaTroca : true ;
            OrdemServicoObjetoServicoViewEdit view = new OrdemServicoObjetoServicoViewEdit(mostrar);
            view.ItemFrete = this.ItemFrete;
            view.calcular_frete_retirada = calcular_frete_retirada;
            return view;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                  return new OrdemServicoObjetoServicoController().Delete(a_sender as OrdemServicoObjetoServicoEntity);
            }), YodaViewAutoSaveRule.Delete);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.atualizadetails();
            }), YodaViewAutoSaveRule.AfterInsert);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.atualizadetails();
            }), YodaViewAutoSaveRule.AfterUpdate);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.atualizadetails();
            }), YodaViewAutoSaveRule.AfterDelete);
        }

        public void EnableEditButton(bool a_enabled = true)
        {
            if (this.LayoutView.sb_alter_record != null)
            {
                this.LayoutView.sb_alter_record.Enabled = a_enabled;
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            LayoutView.ControlWrapper.ChangeVisibilityColumn("Valor Frete", UtilizaTabelaDeFretePorProduto);
            this.MontarBtnPaineisRA();
        }

        private void MontarBtnPaineisRA()
        {
            // Called from both Prepare and AddBtnPaineisRA. Only the first call that finds a
            // non-empty list adds links, and it skips null entries. Once the flag is set, a new
            // list passed to AddBtnPaineisRA replaces the field but is not added to the menu.
            if (!this.MontouBotoesPaineisRA && this.BtnPaineisRA != null && this.BtnPaineisRA.Count > 0)
            {
                this.LayoutView.sb_extra.Visible = true;
                this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE();
                this.BtnPaineisRA.ForEach(btn =>
                {
                    if (btn != null)
                        this.LayoutView.pm_action_extra.ItemLinks.Add(btn);
                });
                this.MontouBotoesPaineisRA = true;
            }
        }

        public void AddBtnPaineisRA(List<BarButtonItem> buttons)
        {
            this.BtnPaineisRA = buttons;
            this.MontarBtnPaineisRA();
        }
    }
}
