/*
 * Rental invoice detail grid that hides the new-record button and adds two print entries to the
 * extra popup menu. Each entry looks up the AreaNegocioEntity whose proposta_operacao equals the
 * current row's tiponegocio. It then asks FaturaLocacaoController to display either the invoice or
 * the statement for the row's id_titulo.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Windows.Forms;
    using DevExpress.XtraLayout;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Common.Utils;
    using Dalnovio.Feature.AreaNegocio;
    using Dalnovio.Common.Resource;

    public class FaturaLocacaoViewBrowserEditDetail : YodaViewBrowserEditDetail<FaturaLocacaoEntity>
    {
        /// <summary>
        /// Created at the start of Prepare, before base.Prepare, so it already exists when either
        /// menu click runs.
        /// </summary>
        private FaturaLocacaoController Controller { get; set; }
        /// <summary>
        /// Holds the business area found by the most recent menu click. Each click first resets it
        /// to a new empty entity and then replaces it with the RetriveOne result.
        /// </summary>
        private AreaNegocioEntity tiponegocio{
            get;
            set;
        }
        
        public override string GetCaption()
        {
            return "Fatura de Locação";
        }

        public override void RegisterConstraints(FaturaLocacaoEntity a_entity){
            base.RegisterConstraints(a_entity);
            this.LayoutView.sb_new_record.Visible = false;

        }

        public override void Prepare()
        {
            this.Controller = new FaturaLocacaoController();
            base.Prepare();

            this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear();

            this.LayoutView.sb_extra.Visible = true;

            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("imprimir_fatura", "Imprimir Fatura", null,  (a, b) => {
                var arearepository  = new YodaRepository<AreaNegocioEntity>();
                tiponegocio = new AreaNegocioEntity();
                var current = this.DataControl.DataSource.GetCurrent();
                var id = current.tiponegocio;
                if(arearepository != null){
                    this.tiponegocio = arearepository.RetriveOne(x => x.proposta_operacao == id);
                }
                // The invoice layout is taken from the looked-up business area's
                // layout_fatura_locacao.
                this.Controller.VisualizarFatura(current.id_titulo, tiponegocio.layout_fatura_locacao);
            }));

            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("imprimir_demostrativo", "Imprimir Demonstrativo", null,  (a, b) => {
                var arearepository  = new YodaRepository<AreaNegocioEntity>();
                tiponegocio = new AreaNegocioEntity();
                var current = this.DataControl.DataSource.GetCurrent();
                var id = current.tiponegocio;
                if(arearepository != null){
                    this.tiponegocio = arearepository.RetriveOne(x => x.proposta_operacao == id);
                }
                // The statement call passes the row's id_titulo together with a fixed layout
                // value.
                this.Controller.VisualizarDemonstrativo(current.id_titulo, 1343);
            }));
        }
        
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new FaturaLocacaoViewEdit();
        }
    }
}
