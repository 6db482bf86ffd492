/*
 * An edit form for a proposal item treated as a chapter. It has a catalog picker with a companion
 * text box, code and description fields, and an "Oferta" tab with the proposal item browser-edit
 * detail. Insert, update and delete requests go to PropostaItemCapituloController. Except on
 * delete, the validator rejects a missing catalog, code or description. Constraints tie the detail
 * rows to the current chapter through linha_owner and catalogodeoferta, and fix linha_tipo at 2.
 */
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PropostaItemCapituloViewEdit : YodaViewEdit<PropostaItemEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController, so all three request
        /// handlers use the same instance.
        /// </summary>
        private PropostaItemCapituloController Controller { get; set; }

        private CatalogoOfertaViewLookup CatalogoLookup { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_catalogo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_catalogo { get; set; }

        private DevExpress.XtraEditors.TextEdit te_oferta { get; set; }

        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itemoferta { get; set; }
        /// <summary>
        /// Created in the constructor so RegisterDetails and RegisterDetailsConstraints can use it
        /// straight away.
        /// </summary>
        private PropostaItemViewBrowserEditDetail ItemOFertaViewDetail { get; set; }

        public PropostaItemCapituloViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new PropostaItemCapituloController();
            this.ItemOFertaViewDetail = new PropostaItemViewBrowserEditDetail();
        }

        public override YodaController<PropostaItemEntity> GetController()
        {
            return Controller;
        }

        public override void RegisterDetails(PropostaItemEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_itemoferta, this.ItemOFertaViewDetail);
        }

        public override string GetCaption()
        {
            return "Cadastro de Capítulo"; 
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The search editor and the text box below form the pair wrapped by CatalogoLookup in
            // ConfigureLookups.
            this.le_catalogo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_catalogo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            
            this.te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            this.te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();

            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            this.tp_detalhe_itemoferta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Oferta");
        }
        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Three rows match the three GetRow chains below. The last row holds the tab control
            // that hosts the offer detail.
            base.LayoutViewEdit.AddRows(3);
            base.LayoutViewEdit.GetRow()
                        .NewItem(this.le_catalogo, 1, 4, 1, true).SetItemText("Catálogo de Oferta", true, false).BackToRow()
                        .NewItem(this.te_catalogo, 5, 8, 1, true).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.te_codigo, 1, 4, 1, true).SetItemText("Código", true, false).BackToRow()
                        .NewItem(this.te_descricao, 5, 8, 1, true).SetItemText("Descrição", true, false).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.tc_detalhe, 1, true).BackToRow().BackToLayoutControl()

                .Build();

            // This returns the filled designer directly instead of calling base.GetLayout().
            return base.LayoutViewEdit;
        }

        public override void Bind(PropostaItemEntity a_entity)
        {
            base.Bind(a_entity);

            // CatalogoLookup is created in ConfigureLookups, so that method must run before Bind
            // or this call receives null.
            this.BindTo(this.CatalogoLookup, "Catalogo");
            this.BindTo(this.te_codigo, "object_codigo");
            this.BindTo(this.te_descricao, "object_descricao");
            

        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            PropostaItemEntity entity = new PropostaItemEntity();
            // PushConstraint returns the detail, which lets the three calls chain. New and listed
            // rows take linha_owner from the current chapter's documentoitem and inherit its
            // catalogodeoferta. linha_tipo is a fixed 2 and, unlike the other two, is pushed with
            // false.
            this.ItemOFertaViewDetail
                .PushConstraint(nameof(entity.linha_owner), delegate () { return this.GetCurrent().documentoitem; }, true)
                .PushConstraint(nameof(entity.catalogodeoferta), delegate () { return this.GetCurrent().catalogodeoferta; }, true)
                .PushConstraint(nameof(entity.linha_tipo), delegate () { return 2; }, false)
                ;
            // The item grid's handlers call this after item changes; this screen has no totals to
            // recalculate, so it only reports success.
            this.ItemOFertaViewDetail.atualizadetails = () => new API.APIResultSet() { Codigo = "OK" };
        }

        public override void RegisterRequestsActions()
        {
            // Each handler converts the sender with `as`; a sender of another type reaches the
            // controller as null.
            base.RegisterRequestEvent(
                delegate (object a_sender) 
                { 
                    return this.Controller.Insert(a_sender as PropostaItemEntity); 
                }, 
                YodaViewAutoSaveRule.Insert
            );

            base.RegisterRequestEvent(
                delegate(object a_sender)
                { 
                    return this.Controller.Update(a_sender as PropostaItemEntity); 
                },
                YodaViewAutoSaveRule.Update
            );

            base.RegisterRequestEvent(
                delegate(object a_sender)
                { 
                    return this.Controller.Delete(a_sender as PropostaItemEntity);
                }, 
                YodaViewAutoSaveRule.Delete
            );
        }

        public override YodaValidator<PropostaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<PropostaItemEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {

                // Each Push pairs an editor, a predicate that is true when the value is missing,
                // and its message. An empty Guid fails like null, and so does "" as a code. A code
                // of "  " passes, because only null and the empty string are checked.
                validator
                    .Push(this.le_catalogo, x => x.catalogodeoferta == null || x.catalogodeoferta == System.Guid.Empty, "O catálogo é obrigatório")
                    .Push(this.te_codigo, x => x.object_codigo == null || x.object_codigo == string.Empty, "O código é obrigatória")
                    .Push(this.te_descricao, x => x.object_descricao == null || x.object_descricao == string.Empty, "A descrição é obrigatória")
                        ;
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // The lookup wraps le_catalogo and te_catalogo, which are null unless CreateComponents
            // has already run.
            this.CatalogoLookup = new CatalogoOfertaViewLookup(this, le_catalogo, te_catalogo);
        }
    }
}
