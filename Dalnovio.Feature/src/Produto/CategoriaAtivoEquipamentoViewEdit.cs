/*
 * Edit form for a CategoriaAtivoEntity record. It creates four editors, lays them out in three
 * rows, binds them to entity properties and sends insert, update and delete requests to a
 * CategoriaAtivoController. The parent category is chosen through a search lookup paired with a
 * text box, and ConfigureLookups wraps the two in a CategoriaAtivoViewLookup. Bind passes that
 * wrapper to BindTo, so ConfigureLookups must run before Bind or a null lookup is bound. Saves
 * other than delete must pass a validator that rejects a blank code or description.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class CategoriaAtivoEquipamentoViewEdit : YodaViewEdit<CategoriaAtivoEntity>
    {
        #region Controller

        /// <summary>
        /// Created once in the constructor and returned by GetController. Every request handler
        /// below sends its entity through this same instance.
        /// </summary>
        private CategoriaAtivoController Controller { get; set; }

        #endregion

        #region Lookups

        /// <summary>
        /// Stays null until ConfigureLookups runs. It then ties le_categoriaativopai and
        /// te_categoriaativopai together for choosing the parent category.
        /// </summary>
        CategoriaAtivoViewLookup CategoriaAtivoPaiLookup { get; set; }

        #endregion

        #region Componentes

        private TextEdit te_categoriaativopai { get; set; }
        private SearchLookUpEdit le_categoriaativopai { get; set; }
        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }
        #endregion

        #region Ciclo de Vida

        public CategoriaAtivoEquipamentoViewEdit()
            : base()
        {
            Controller = new CategoriaAtivoController();
        }

        public override YodaController<CategoriaAtivoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            // The search lookup and its companion text box are created here. They only gain lookup
            // behaviour when ConfigureLookups wraps them.
            te_categoriaativopai = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_categoriaativopai = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {

            // Three rows are reserved, one for each GetRow chain below: the parent lookup with its
            // text box, then the code, then the description.
            this.LayoutViewEdit.AddRows(3);

            #region Row 1 e 2 TextEdit

            LayoutViewEdit
                .GetRow()
                    .NewItem(le_categoriaativopai, 1, 4).SetItemText("Categoria Pai", true)
                    .BackToRow()
                    .NewItem(te_categoriaativopai, 5, 8)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                        .NewItem(te_codigo, 1, 12).SetItemText("Código", true)
                        .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                        .NewItem(te_descricao, 1, 12).SetItemText("Descrição", true)
                        .BackToRow()
                .BackToLayoutControl()
                .Build();
            #endregion
            return this.LayoutViewEdit;
        }


        public override void Bind(CategoriaAtivoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");

            // The parent is bound through the lookup wrapper rather than the raw control, under
            // the property name TipoObjetoServico_Pai.
            this.BindTo(CategoriaAtivoPaiLookup, "TipoObjetoServico_Pai");
            
        }

        /// <summary>
        /// Each handler casts the sender to CategoriaAtivoEntity with as and forwards it to the
        /// controller. The controller's result is what the framework gets back for that save rule.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            //Insert
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Insert(a_sender as CategoriaAtivoEntity);
                    },
                    YodaViewAutoSaveRule.Insert);

            //Update
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Update(a_sender as CategoriaAtivoEntity);
                    },
                    YodaViewAutoSaveRule.Update);

            //Delete
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Delete(a_sender as CategoriaAtivoEntity);
                    },
                    YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<CategoriaAtivoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validacoes = base.GetValidator(a_autoSaveAction);
            // Delete skips the field checks, so a record with blank fields can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate describes the failing case. It returns true when the field is
                // null or an empty string, and the message is attached to the given editor.
                l_validacoes.Push(te_codigo, x => x.codigo == null || x.codigo == String.Empty, "O código é obrigatório");
                l_validacoes.Push(te_descricao, x => x.descricao == null || x.descricao == String.Empty, "A descrição é obrigatória");
            }

            return l_validacoes;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.CategoriaAtivoPaiLookup = new CategoriaAtivoViewLookup(this, le_categoriaativopai, te_categoriaativopai);
        }
        #endregion

    }
}
