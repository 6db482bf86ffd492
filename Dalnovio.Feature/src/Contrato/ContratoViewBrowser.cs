/*
 * Contract browser screen: it sizes the window and sets its layout, shows the toolbar buttons, and
 * adds a popup menu with three print actions. It also hides or shows grid columns from boolean
 * configuration flags, applies access-profile permissions, and filters the listed contracts by
 * establishment. One print action passes the selected contract's proposal id to the business-area
 * controller. The other two query entities, fill a typed dataset, bind it to a local RDLC report
 * and show it in a modal viewer.
 */
namespace Dalnovio.Feature.Contrato
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraLayout;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Common.Utils;
    using Dalnovio.Common.Resource;
    using System.Linq.Expressions;
    using Dalnovio.Feature.Relatorios;
    using Dalnovio.Feature.AreaNegocio;
    using System.Linq;
    using Microsoft.Reporting.WinForms;
    using Dalnovio.Feature.Configuracoes;
    using Dalnovio.Framework.CoreApplication;

    public class ContratoViewBrowser : YodaViewBrowserEdit<ContratoEntity>
    {
        public override string GetCaption()
        {
            return "Contrato";
        }

        public override Dalnovio.Framework.Yoda.IYodaViewEdit GetViewEdit(Dalnovio.Framework.Yoda.YodaEntity a_entity) {
            return new ContratoViewEdit();
        }

        /// <summary>
        /// The new-record button is hidden after the base constraints run, but Prepare makes the
        /// same button visible again, so its final state depends on which override the framework
        /// calls last.
        /// </summary>
        public override void RegisterConstraints(ContratoEntity a_entity){
            base.RegisterConstraints(a_entity);
            this.LayoutView.sb_new_record.Visible = false;
        }

        public override bool NeedViewEdit(){
            return false;
        }

        public override void Prepare()
        {
            // Size and Desktop layout mode are assigned before base.Prepare is called, so the base
            // preparation sees these values.
            this.PrefWidth = MiscelaniaExtensionForm.Width_Large;
            this.PrefHeight = MiscelaniaExtensionForm.Height_Large;

            this.SetLayoutMode(YodaViewLayoutMode.Desktop);

            base.Prepare();

            // Buttons are switched on after base.Prepare, so these settings replace whatever
            // visibility the base preparation left.
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;
            this.LayoutView.sb_extra.Visible = true;

            this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear();

            this.LayoutView.sb_extra.Visible = true;

            // Each popup entry only forwards to one of the public Event methods below, so those
            // methods can also be called directly.
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("btn_imprimir",  "Imprimir Contrato", null, (a, b) => {
                this.EventImprimirContrato();
            }));
             this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("btn_imprimir",  "Relatório de Pendência de Aditivos", null, (a, b) => {
                this.EventImprimirPendencia();
            }));
             this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("btn_imprimir",  "Relatório de Envios Excedentes", null, (a, b) => {
                this.EventImprimirExcedentes();
            }));
            // A single configuration controller reads every flag. The establishment-solicitor flag
            // is read once and drives both its name and code columns, while the Descrição column
            // is hidden unconditionally.
            var controller = new ConfiguracoesController();
            bool utilizarEstabelecimentoSolicitante = controller.getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Vendedor", controller.getConfigurationBool(LocacoesConfig.UtilizaVendedor));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", controller.getConfigurationBool(LocacoesConfig.UtilizaPaciente));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", utilizarEstabelecimentoSolicitante);
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Cod. Estabel. Solic.", utilizarEstabelecimentoSolicitante);
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Descrição", false);
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Nome da Obra", controller.getConfigurationBool(LocacoesConfig.UtilizaNomeObra));
        }

        /// <summary>
        /// Lists contract products whose sent quantity is strictly greater than the contracted
        /// quantity: 12 sent against 10 contracted is listed, 10 against 10 is not.
        /// </summary>
        public void EventImprimirExcedentes(){
            var repository  = new YodaRepository<ContratoProdutoEntity>();
            var pendencias = repository.RetriveAll(x => x.qtd_enviada > x.object_quantidade);
            // An empty result only shows an alert, and no report or viewer is created.
            if(pendencias.Count() == 0){
                Dalnovio.Common.Utils.GUI.AlertMessage("Não existem pendências de aditivo!");
            }
            else {
                var relatorio = new Microsoft.Reporting.WinForms.LocalReport();
                relatorio.ReportPath = "EnviosExcedentes.rdlc";
                var report = new Dalnovio.Feature.Relatorios.EnviosExcedentes();
                foreach(ContratoProdutoEntity pendencia in pendencias){
                     // Both quantities are passed as their default ToString text, next to the
                     // product, establishment and customer fields.
                     report.excedentes.AddexcedentesRow(pendencia.codigo, pendencia.object_codigo, pendencia.object_quantidade.ToString(), pendencia.estabelecimento, pendencia.cliente, pendencia.qtd_enviada.ToString());
                }
        
                // The data source name "excedentes" must match the dataset name declared in
                // EnviosExcedentes.rdlc, or the report cannot bind its rows.
                relatorio.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("excedentes", report.excedentes));
                var Visualizador = new Visualizador(relatorio);
                // ShowDialog blocks until the viewer is closed.
                Visualizador.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the proposal behind the selected contract. It alerts and stops when no row is
        /// selected, and alerts when the contract has no id_proposta, so .Value is read only after
        /// the null check.
        /// </summary>
        public void EventImprimirContrato(){
            var current = this.DataControl.DataSource.GetCurrent();
            if (current == null)
            {
                GUI.AlertMessage("Selecione um registro para alteração.");
                return;
            }
    
            var id_proposta = current.id_proposta;
            if(id_proposta != null){
                // The business-area controller is disposed by the using block as soon as the
                // proposal view call returns.
                using (var controller = new AreaNegocioController())
                {
                    controller.VisualizarPropostaCRM(ModulosIntegracao.Contrato, id_proposta.Value);
                }
            }
            else Dalnovio.Common.Utils.GUI.AlertMessage("Não foi possível identificar o layout");
        }

        /// <summary>
        /// Reports every additive pendency with a positive sent quantity. The product column joins
        /// the product with the quantity formatted as F2, so product P with 3.5 becomes "P - 3.50",
        /// using the current culture's decimal separator.
        /// </summary>
        public void EventImprimirPendencia(){
            var repository  = new YodaRepository<PendenciaAditivoEntity>();
            var pendencias = repository.RetriveAll(x => x.qtd_enviada > 0);
            if(pendencias.Count() == 0){
                Dalnovio.Common.Utils.GUI.AlertMessage("Não existem pendências de aditivo!");
            }
            else {
                var relatorio = new Microsoft.Reporting.WinForms.LocalReport();
                relatorio.ReportPath = "PendenciaAditivo.rdlc";
                var report = new Dalnovio.Feature.Relatorios.PendenciaAditivo();
                foreach(PendenciaAditivoEntity pendencia in pendencias){
                    report.Pendencia.AddPendenciaRow(pendencia.estabelecimento, pendencia.contrato, pendencia.produto + " - " + pendencia.qtd_enviada.ToString("F2"), pendencia.cliente);
                }
        
                // "PendenciaAditivo" must match the dataset name declared in
                // PendenciaAditivo.rdlc.
                relatorio.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("PendenciaAditivo", report.Pendencia));
                var Visualizador = new Visualizador(relatorio);
                Visualizador.ShowDialog();
            }
        }

        public override void RegisterRequestsActions(){
            base.RegisterRequestsActions();
            // Permissions are looked up under the Pedidos module and applied to this layout view
            // after the base request actions are registered.
            this.GerenciaPermissoes();
        }

        private void GerenciaPermissoes(){
            AcessoPerfilUsuarioController controller = new AcessoPerfilUsuarioController();
            controller.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, this.LayoutView);
        }

        public override void RegisterConditions(ContratoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            // After the base conditions, an establishment expression on the "Estabelecimento"
            // property, built by the authentication controller, is pushed so that only contracts
            // accepted by that expression are listed.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<ContratoEntity>("Estabelecimento"));
        }
    }
}
