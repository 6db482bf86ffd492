/*
 * Edits an equipment offer catalog, made of a parent-catalog lookup, a code and a description,
 * bound to CatalogoOfertaEntity and saved through CatalogoOfertaController. CreateComponents
 * builds the editors. ConfigureLookups then wraps the parent search lookup and its companion text
 * box in a CatalogoOfertaViewLookup for TipoCatalogo.Equipamento. Bind ties that wrapper and the
 * text boxes to entity properties. Insert, update and delete requests all go to the one controller
 * created in the constructor, and any save other than delete is checked for a blank code.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class CatalogoOfertaEquipamentoViewEdit : YodaViewEdit<CatalogoOfertaEntity>
    {
        /// <summary>
        /// The single controller instance used by GetController and by all three request actions,
        /// so every save from this view goes through the same object.
        /// </summary>
        private CatalogoOfertaController Controller { get; set; }

        /// <summary>
        /// Set only in ConfigureLookups and read in Bind, so a Bind that runs before
        /// ConfigureLookups hands null to BindTo.
        /// </summary>
        private CatalogoOfertaViewLookup CatalogoOfertaPaiLookup { get; set; }
        public TextEdit te_catalogoofertapai { get; set; }
        public SearchLookUpEdit le_catalogoofertapai { get; set; }

        public TextEdit te_codigo { get; set; }

        public TextEdit te_descricao { get; set; }

        public CatalogoOfertaEquipamentoViewEdit()
            : base()
        {
            this.Controller = new CatalogoOfertaController();
        }


        public override YodaController<CatalogoOfertaEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            // *********** LOOKUPS ***********
            te_catalogoofertapai = LayoutControlComponentDesigner
                .TextEdit()
                .Create(a_enabled: true);
            // The search lookup and the text box above are both created enabled. ConfigureLookups
            // later pairs them, so both must exist before it runs.
            le_catalogoofertapai = LayoutControlComponentDesigner
                .LookUpEdit()
                .CreateSearchLookUpEdit(a_enable: true);

            // *********** TEXTEDIT ***********
            te_codigo = LayoutControlComponentDesigner
                .TextEdit()
                .Create(a_enabled: true);
            te_descricao = LayoutControlComponentDesigner
                .TextEdit()
                .Create(a_enabled: true);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit
                .AddRows(3);
            // Three rows. The parent lookup and its text box share the first row with column
            // arguments 1–4 and 5–8, while code and description each take 1–12 on a row of their
            // own.
            this.LayoutViewEdit
                .GetRow()
                    .NewItem(le_catalogoofertapai, 1, 4, 1)
                        .SetItemText("Catálogo Pai")
                        .BackToRow()
                    .NewItem(te_catalogoofertapai, 5, 8, 1)
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_codigo, 1, 12, 1)
                        .SetItemText("Código")
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_descricao, 1, 12, 1)
                        .SetItemText("Descrição")
                        .BackToRow()
                    .BackToLayoutControl()
                .Build();

            return this.LayoutViewEdit;
        }


        public override void Bind(CatalogoOfertaEntity a_entity)
        {
            base.Bind(a_entity);
            //CRIA BINDS DO NOVO REGISTRO
            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");

            // Binds the lookup wrapper rather than le_catalogoofertapai itself, so the chosen
            // parent catalog reaches CatalogoDeOfertaPai through CatalogoOfertaViewLookup.
            this.BindTo(CatalogoOfertaPaiLookup, "CatalogoDeOfertaPai");
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as CatalogoOfertaEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as CatalogoOfertaEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as CatalogoOfertaEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<CatalogoOfertaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<CatalogoOfertaEntity> validator = base.GetValidator(a_autoSaveAction);
            // Delete skips the code check, so a record with a blank code can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                //Verifica se o codigo esta em branco
                validator
                    //Validacoes
                    .Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
            }


            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Uses le_catalogoofertapai and te_catalogoofertapai from CreateComponents and passes
            // TipoCatalogo.Equipamento as the catalog type for the parent lookup.
            this.CatalogoOfertaPaiLookup = new CatalogoOfertaViewLookup(
                TipoCatalogo.Equipamento,
                this,
                le_catalogoofertapai,
                te_catalogoofertapai);
        }
    }
}
