/*
 * Edits a proposal chapter, a PropostaItemEntity with an offer catalogue, a code and a
 * description. It also shows the offer items under the chapter in a detail grid on the "Oferta"
 * tab. The catalogue is chosen through a search lookup that ConfigureLookups builds from controls
 * made in CreateComponents. RegisterDetails links the tab to the detail grid, and
 * RegisterDetailsConstraints ties that grid's rows to the current chapter through lambdas that
 * read GetCurrent(). Saves go through PropostaItemCapituloController, and inserts and updates
 * require all three fields.
 */
using System;

using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemCapituloViewEdit : YodaViewEdit<PropostaItemEntity>
    {
        private PropostaItemCapituloController Controller { get; set; }

        private CatalogoOfertaViewLookup CatalogoLookup { get; set; }
        private SearchLookUpEdit le_catalogo { get; set; }
        private TextEdit te_catalogo { get; set; }
        private TextEdit te_oferta { get; set; }
        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }
        private XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_detalhe_itemoferta { get; set; }
        /// <summary>
        /// Detail grid of offer items: created in the constructor, registered on
        /// tp_detalhe_itemoferta by RegisterDetails, and filtered by RegisterDetailsConstraints.
        /// </summary>
        private PropostaItemViewBrowserEditDetail ItemOFertaViewDetail { get; set; }
        public PropostaItemCapituloViewEdit() :
            base("No caption defined.")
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
            // Uses tp_detalhe_itemoferta, which exists only after CreateComponents, so this
            // registration depends on that stage having run.
            this.RegisterDetail(this.tp_detalhe_itemoferta, this.ItemOFertaViewDetail);
        }

        public override string GetCaption()
        {
            return "Cadastro de Capítulo";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_catalogo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_catalogo = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            // The tab page is created on tc_detalhe, so the tab control must exist first.
            // GetLayout later places tc_detalhe in the third row.
            this.tp_detalhe_itemoferta = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Oferta");
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(3);
            base.LayoutViewEdit.GetRow()
                .NewItem(le_catalogo, 1, 4, 1, true).SetItemText("Catálogo de Oferta")
               .BackToRow()
               .NewItem(te_catalogo, 5, 8, 1, true)
               .BackToRow()
               .BackToLayoutControl()
               .GetRow()
               .NewItem(te_codigo, 1, 4, 1, true).SetItemText("Código")
               .BackToRow()
               .NewItem(te_descricao, 5, 8, 1, true).SetItemText("Descrição")
               .BackToRow()
               .BackToLayoutControl()
               .GetRow().NewItem(this.tc_detalhe, 1, true)
                .BackToRow()
               .BackToLayoutControl()
               .Build();

            return base.LayoutViewEdit;
        }

        public override void Bind(PropostaItemEntity a_entity)
        {
            base.Bind(a_entity);
            // Binds the lookup object, not a raw control, to Catalogo. The lookup drives both
            // le_catalogo and te_catalogo.
            base.BindTo(CatalogoLookup, "Catalogo");
            base.BindTo(this.te_codigo, "object_codigo");
            base.BindTo(this.te_descricao, "object_descricao");
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var entity = new PropostaItemEntity();
            // Each value is a lambda over GetCurrent(), so a filter takes the chapter that is
            // current when the filter is read, not when it is registered. Item rows must match the
            // chapter's documentoitem as linha_owner, its catalogue and its associated document.
            this.ItemOFertaViewDetail.PushConstraint("linha_owner", () => GetCurrent().documentoitem, true)
                                    .PushConstraint("catalogodeoferta", () => GetCurrent().catalogodeoferta, true)
                                    .PushConstraint("id_documento_associado", () => GetCurrent().id_documento_associado, true)
                                    .PushConstraint("linha_tipo", () => 2, false);
            // The item grid's handlers call this after item changes; this screen has no totals to
            // recalculate, so it only reports success.
            this.ItemOFertaViewDetail.atualizadetails = () => new API.APIResultSet() { Codigo = "OK" };
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as PropostaItemEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as PropostaItemEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => { return Controller.Delete(a_sender as PropostaItemEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<PropostaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var Validator = base.GetValidator(a_autoSaveAction);
            // Deletes skip all three checks.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                Validator.Push(le_catalogo, x => (x.catalogodeoferta == null || x.catalogodeoferta == Guid.Empty), "O catálogo é obrigatório");
                // Only null and the empty string fail, so a code made of spaces passes; the
                // description check below works the same way.
                Validator.Push(te_codigo, x => (x.object_codigo == null || x.object_codigo == string.Empty), "O código é obrigatória");
                Validator.Push(te_descricao, x => (x.object_descricao == null || x.object_descricao == string.Empty), "A descrição é obrigatória");
            }
            return Validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Must run after CreateComponents, since it hands le_catalogo and te_catalogo to the
            // lookup. Bind then uses this instance.
            CatalogoLookup = new CatalogoOfertaViewLookup(this, le_catalogo, te_catalogo);
        }
    }
}
