/*
 * Builds the edit form for a stock group. It has a code field capped at 30 characters, a
 * description field capped at 150, and a tab control whose one tab holds a detail browser of the
 * group's stock locations. The constructor creates the controller and the detail browser.
 * CreateComponents builds the editors, GetLayout places them on two rows, and Bind ties the text
 * editors to the entity's codigo and descricao. Insert, update and delete requests all go to the
 * controller, and any save other than a delete first requires both text fields to be filled.
 */
using System;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueViewEdit : YodaViewEdit<GrupoDeEstoqueEntity>
    {
        /// <summary>
        /// Returned by GetController and called by each of the three request actions registered in
        /// RegisterRequestsActions.
        /// </summary>
        private GrupoDeEstoqueController Controller { get; set; }

        public DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        public DevExpress.XtraEditors.TextEdit te_descricao { get; set; }
        private Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner LayoutDetalheGeral { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        /// <summary>
        /// Created in the constructor, so it is never null by the time RegisterDetails or
        /// RegisterDetailsConstraints use it on this instance.
        /// </summary>
        private GrupoDeEstoqueLocalDeEstoqueViewBrowserEditDetail GrupoDeEstoqueLocalDeEstoqueBrowserEditDetail { get; set; }

        public GrupoDeEstoqueViewEdit()
            : base("No caption defined.")
        {
            Controller = new GrupoDeEstoqueController();
            GrupoDeEstoqueLocalDeEstoqueBrowserEditDetail = new GrupoDeEstoqueLocalDeEstoqueViewBrowserEditDetail();
        }

        public override YodaController<GrupoDeEstoqueEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The 30-character limit is set by a separate designer call that receives the finished
            // editor, not by chaining onto Create.
            te_codigo = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                    .Create(true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                    .SetMaxLength(te_codigo, 30);

            te_descricao = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                    .Create(true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                    .SetMaxLength(te_descricao, 150);

            tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl()
                .Create();
            
            // The tab page is created inside tc_detalhe, and RegisterDetails later attaches the
            // stock-location detail browser to this page.
            tp_detalhe_itens = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl()
                .CreateTab(tc_detalhe, "Locais de Estoque");
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Row one puts the code in the 1–4 span and the description in the 5–8 span, and row
            // two holds the tab control alone.
            base.LayoutViewEdit.AddRows(2);
            LayoutViewEdit.GetRow()
                .NewItem(te_codigo, 1, 4, 1, true).SetItemText("Código", true, false)
                .BackToRow()
                .NewItem(te_descricao, 5, 8, 1, true).SetItemText("Descrição", true, false)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(tc_detalhe, 1, true)
                .BackToRow()
            .BackToLayoutControl()
            .Build();
            return base.LayoutViewEdit;
        }

        public override void RegisterDetails(GrupoDeEstoqueEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // Links the tab page to the detail browser created in the constructor.
            base.RegisterDetail(tp_detalhe_itens, GrupoDeEstoqueLocalDeEstoqueBrowserEditDetail);
        }


        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            GrupoDeEstoqueLocalDeEstoqueEntity entity = new GrupoDeEstoqueLocalDeEstoqueEntity();
            // The value is passed as a delegate, not read once, so the filter takes grupodeestoque
            // from whatever entity is current each time the delegate is invoked.
            GrupoDeEstoqueLocalDeEstoqueBrowserEditDetail.PushConstraint("grupodeestoque", delegate { return base.GetCurrent().grupodeestoque; }, true);
        }


        public override void Bind(GrupoDeEstoqueEntity a_entity)
        {
            base.Bind(a_entity);
            // The property names are plain strings, so they must match the entity's property names
            // exactly.
            base.BindTo(te_codigo, "codigo");
            base.BindTo(te_descricao , "descricao");
        }

        
        public override void RegisterRequestsActions()
        {
            // Each action casts the sender with as, so a sender that is not a GrupoDeEstoqueEntity
            // reaches the controller as null.
            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Insert(a_sender as GrupoDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Update(a_sender as GrupoDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Delete(a_sender as GrupoDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<GrupoDeEstoqueEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<GrupoDeEstoqueEntity> validator = base.GetValidator(a_autoSaveAction);

            // Deletes skip the required-field rules, so a record with blank fields can still be
            // removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate returns true when the field fails, so null or "" shows the
                // message on the editor, while a value of only spaces, such as " ", passes.
                validator.Push(this.te_codigo, x => x.codigo == null || x.codigo.Equals(string.Empty), "O código é obrigatório");
                validator.Push(this.te_descricao, x => x.descricao == null || x.descricao.Equals(string.Empty), "A descrição é obrigatória");
            }

            return validator;
        }

        public override string GetCaption()
        {
            return "Grupo de Estoque";
        }
    }
}
