/*
 * Detail form that adds a stock location to a stock group or removes it. When the location
 * lookup's edit value changes, a handler reads the focused row of the lookup's grid and caches its
 * localdeestoque and estabelecimento ids in two private fields. Those cached ids, not the bound
 * entity, feed the insert and two of the three validation rules. Those rules check that the
 * location is not already used in a group and that the group does not already hold a location from
 * the same establishment. The handler is attached in OnChangedCurrent, so the cache only starts
 * updating after a current entity has been set.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors.Controls;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueLocalDeEstoqueViewEdit : YodaViewEdit<GrupoDeEstoqueLocalDeEstoqueEntity>
    {
        private GrupoDeEstoqueLocalDeEstoqueController Controller { get; set; }

        private GrupoDeEstoqueLocalEstoqueViewLookup GrupoDeEstoqueLocalEstoqueLookup { get; set; }

        public SearchLookUpEdit le_localdeestoque { get; set; }
        public TextEdit te_localdeestoque { get; set; }
        /// <summary>
        /// Both cached ids start as Guid.Empty and are changed only in
        /// le_localdeestoque_EditValueChanged.
        /// </summary>
        private Guid localdeestoqueselecionado { get; set; }

        private Guid estabelecimentoselecionado { get; set; }

        public GrupoDeEstoqueLocalDeEstoqueViewEdit()
            : base()
        {
            Controller = new GrupoDeEstoqueLocalDeEstoqueController();
        }

        public override YodaController<GrupoDeEstoqueLocalDeEstoqueEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_localdeestoque = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            le_localdeestoque = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // A single row: the location search lookup at positions 1 to 4 and its text box at 5
            // to 8.
            this.LayoutViewEdit.AddRows(1);
            LayoutViewEdit
                .GetRow()
                    .NewItem(le_localdeestoque, 1, 4).SetItemText("Local de Estoque", true)
                    .BackToRow()
                    .NewItem(te_localdeestoque, 5, 8)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.GrupoDeEstoqueLocalEstoqueLookup = new GrupoDeEstoqueLocalEstoqueViewLookup(this, le_localdeestoque, te_localdeestoque);
        }

        public override void Bind(GrupoDeEstoqueLocalDeEstoqueEntity a_entity)
        {
            base.Bind(a_entity);
            this.BindTo(GrupoDeEstoqueLocalEstoqueLookup, "LocalDeEstoque");

        }

        public override void RegisterRequestsActions()
        {
            // Insert ignores the sender and takes the current entity. It overwrites the entity's
            // localdeestoque with the id cached from the last grid selection before sending it to
            // the controller. Only insert and delete handlers are registered.
            this.RegisterRequestEvent( //AutoSaveRule.Insert
                (a_sender) =>
                {
                    GrupoDeEstoqueLocalDeEstoqueEntity l_entrada = this.GetCurrent();
                    l_entrada.localdeestoque = localdeestoqueselecionado;
                    return Controller.Insert(l_entrada);
                },
                YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent( //AutoSaveRule.Delete
                (a_sender) =>
                {
                    return Controller.Delete(a_sender as GrupoDeEstoqueLocalDeEstoqueEntity);
                },
                YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<GrupoDeEstoqueLocalDeEstoqueEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validations = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The first rule checks the bound entity's localdeestoque. The next two use the
                // cached ids and call the controller while validating.
                l_validations.Push(le_localdeestoque, x => x.localdeestoque == null || x.localdeestoque == Guid.Empty, "O local de estoque é obrigatório");
                l_validations.Push(le_localdeestoque, x => Controller.EstoqueJaUtilizado(localdeestoqueselecionado), "O local de estoque já foi adicionado em um grupo e não pode ser utilizado novamente");
                // Example: the group from GetCurrent().grupodeestoque already holds a location of
                // establishment E, and the chosen row's establishment is also E. The controller
                // check returns true, and the save is blocked with a two-line message.
                l_validations.Push(le_localdeestoque, x => Controller.EstabelecimentoExisteNoGrupo(estabelecimentoselecionado, GetCurrent().grupodeestoque), "Só é permitido adicionar um estoque de cada estabelecimento." + Environment.NewLine + "Escolha o estoque de um estabelecimento que não esteja nesse grupo.");

            }

            return l_validations;
        }

        public override string GetCaption()
        {
            return "Locais de Estoque";
        }

        public override int GetHeight()
        {
            // Fixed height of 200 for this detail form.
            return 200;
        }

        public override void OnChangedCurrent(GrupoDeEstoqueLocalDeEstoqueEntity entity)
        {
            le_localdeestoque.EditValueChanged += new EventHandler(le_localdeestoque_EditValueChanged);
        }

        private void le_localdeestoque_EditValueChanged(object sender, EventArgs e)
        {
            SearchLookUpEdit li_edit = sender as SearchLookUpEdit;
            // A null EditValue leaves both cached ids as they were.
            if ((li_edit != null) && (li_edit.EditValue != null))
            {
                // The values come from the lookup grid's focused row, not from EditValue itself.
                int l_idx = li_edit.Properties.View.FocusedRowHandle;
                object l_object = li_edit.Properties.View.GetRowCellValue(l_idx, "localdeestoque");
                // The unboxing cast requires the "localdeestoque" column to hold Guid values.
                localdeestoqueselecionado = (Guid)l_object;


                object l_object2 = li_edit.Properties.View.GetRowCellValue(l_idx, "estabelecimento");
                // A missing or non-Guid establishment cell falls back to Guid.Empty instead of
                // throwing.
                estabelecimentoselecionado = l_object2 is Guid ? (Guid)l_object2 : Guid.Empty;
            }
        }
    }
}
