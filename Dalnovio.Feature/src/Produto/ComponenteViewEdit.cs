/*
 * Edit form for a component (ComponenteEntity). It has a code, a description and two lookups: one
 * for the component group and one labelled Produto that selects an Item. Each lookup pairs a
 * search control with a text box. ConfigureLookups wraps each pair, and Bind then binds the
 * wrappers to GrupoComponente and Item. Insert, update and delete are forwarded unchanged to
 * ComponenteController. Outside delete, the validator requires a code and a component group, while
 * the description and the item may be left empty.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class ComponenteViewEdit : YodaViewEdit<ComponenteEntity>
    {
        #region Controller

        private ComponenteController Controller { get; set; }

        #endregion

        #region Lookups

        /// <summary>
        /// Both lookup wrappers stay null until ConfigureLookups runs, so ConfigureLookups has to
        /// run before Bind uses them.
        /// </summary>
        GrupoComponenteViewLookup GrupoComponenteLookup { get; set; }

        ItemViewLookup ItemLookup { get; set; }

        #endregion

        #region Componentes

        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }
        private SearchLookUpEdit le_grupo_componente { get; set; }
        private TextEdit te_grupo_componente { get; set; }

        /// <summary>
        /// These two are public, unlike the other editors, so code that holds the form can reach
        /// the item lookup controls directly.
        /// </summary>
        public SearchLookUpEdit le_Item { get; set; }
        public TextEdit te_Item { get; set; }
        #endregion

        #region Ciclo de Vida

        public ComponenteViewEdit()
            : base()
        {
            Controller = new ComponenteController();           
        }

        public override YodaController<ComponenteEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_grupo_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // The group text box is created with Create(false), while te_Item uses the overload
            // with no argument.
            te_grupo_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            le_Item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_Item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Each wrapper takes the form plus its search control and text box. Those controls
            // must already exist from CreateComponents, or null controls are passed in.
            this.GrupoComponenteLookup = new GrupoComponenteViewLookup(this, le_grupo_componente, te_grupo_componente);
            this.ItemLookup = new ItemViewLookup(this, le_Item, te_Item);            
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {

            // In the Grupo and Produto rows the search control sits at positions 1 to 5 and its
            // text box at 6 to 7. The code and description rows give only a start position of 1.
            this.LayoutViewEdit.AddRows(5);

            #region Row 1 e 2 CheckBox

            LayoutViewEdit
                .GetRow()
                    .NewItem(le_grupo_componente, 1, 5).SetItemText("Grupo de Componente", true)
                    .BackToRow()
                    .NewItem(te_grupo_componente, 6, 7)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(le_Item, 1, 5).SetItemText("Produto", true)
                    .BackToRow()
                    .NewItem(te_Item, 6, 7)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_codigo, 1).SetItemText("Código", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_descricao, 1).SetItemText("Descrição", true)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();
            #endregion
            return base.GetLayout();
        }


        /// <summary>
        /// The lookups are bound as wrappers rather than as raw controls, so the wrapper decides
        /// which value reaches GrupoComponente and Item.
        /// </summary>
        public override void Bind(ComponenteEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");
            this.BindTo(GrupoComponenteLookup, "GrupoComponente");
            this.BindTo(ItemLookup, "Item");
        }

        /// <summary>
        /// Each handler casts the sender to ComponenteEntity with as, so a sender of another type
        /// reaches the controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            //Insert
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Insert(a_sender as ComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Insert);

            //Update
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Update(a_sender as ComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Update);

            //Delete
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Delete(a_sender as ComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ComponenteEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validacoes = base.GetValidator(a_autoSaveAction);
            // Delete is not validated. Insert and update get the two rules below.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                l_validacoes.Push(te_codigo, x => x.codigo == null || x.codigo == String.Empty, "O código é obrigatório");
                // The group fails when it is null or equal to Guid.Empty. The item lookup has no
                // matching rule, so a component without an item can be saved.
                l_validacoes.Push(le_grupo_componente, x => x.grupodecomponente == null || x.grupodecomponente == Guid.Empty, "O grupo de componente é obrigatório");
            }

            return l_validacoes;
        }
        #endregion
    }
}
