/*
 * Builds the edit form for TipoServicoEntity by overriding the hooks of YodaViewEdit.
 * CreateComponents makes the editors, ConfigureLookups wraps the search editor in a
 * TipoServicoViewLookup, and Bind attaches the code and description editors to entity properties.
 * GetLayout stacks code above description. Saving goes through TipoServicoController, whose
 * Insert, Update and Delete receive the entity from the handlers registered in
 * RegisterRequestsActions, and GetValidator demands a code for every action except Delete.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Feature.OrdemServico;

namespace Dalnovio.Feature.OrdemServico
{
    public class TipoServicoViewEdit : YodaViewEdit<TipoServicoEntity>
	{
        #region API

            public TipoServicoViewEdit()
                : base("No caption defined.")
            {
                // The controller is created here, before any other instance method can run,
                // because GetController and all three request handlers read it.
                Controller = new TipoServicoController();
            }
        #endregion API

        #region Survivor

            public override YodaController<TipoServicoEntity> GetController()
            {
                return Controller;
            }

            public override void CreateComponents()
            {
                // The base components are created first, and the editors below are then assigned
                // to the properties that GetLayout, Bind, GetValidator and ConfigureLookups read.
                base.CreateComponents();

                te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
                te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
                ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
                le_tiposervico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
                te_tiposervico = LayoutControlComponentDesigner.TextEdit().Create(true);
            }

            public override TableLayoutControlDesigner GetLayout()
            {
                // The two rows added here are the two that the chain below fills.
                this.LayoutViewEdit.AddRows(2);

                // Each GetRow … BackToLayoutControl segment places one labelled editor, code first
                // and description second, and Build finalises the designer before it is returned.
                this.LayoutViewEdit.
                    GetRow().
                    NewItem(te_codigo, 1, true).SetItemText("Código", true, false).
                        BackToRow().
                    BackToLayoutControl().

                    GetRow().
                    NewItem(te_descricao, 1, true).SetItemText("Descrição", true, false).
                        BackToRow().
                    BackToLayoutControl().

                    Build();

                return this.LayoutViewEdit;
            }

                    
		    public override void Bind(TipoServicoEntity a_entity)
            {
                // The base binding runs before the two property bindings. Only codigo and
                // descricao are bound here.
                base.Bind(a_entity);
                BindTo(te_codigo, "codigo");
                BindTo(te_descricao, "descricao");
            }

            public override void RegisterRequestsActions()
            {
                // Each handler casts the sender with as, so a sender that is not a
                // TipoServicoEntity reaches the controller as null. The handler returns the
                // controller's result.
                this.RegisterRequestEvent(a_sender =>
                {
                    return Controller.Insert(a_sender as TipoServicoEntity);
                }, YodaViewAutoSaveRule.Insert);

                this.RegisterRequestEvent(a_sender =>
                {
                    return Controller.Update(a_sender as TipoServicoEntity);
                },
                    YodaViewAutoSaveRule.Update);

                this.RegisterRequestEvent(a_sender =>
                {
                    return Controller.Delete(a_sender as TipoServicoEntity);
                }, YodaViewAutoSaveRule.Delete);
            }

            public override YodaValidator<TipoServicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
            {
                var validator = base.GetValidator(a_autoSaveAction);

                // Delete adds no rule, while Insert, Update and any other value fall to default
                // and add the code rule.
                switch (a_autoSaveAction)
                {
                    case YodaViewAutoSaveRule.Delete:
                        break;
                    default:
                        // The predicate is true exactly when codigo is null or "", the case the
                        // message describes. A code of "" therefore triggers it, but "  " does
                        // not.
                        validator.Push(te_codigo, x => (x.codigo == null || x.codigo == string.Empty), "O código é obrigatório");
                        break;
                }
                return validator;
            }

            public override void ConfigureLookups()
            {
                base.ConfigureLookups();

                // Needs le_tiposervico and te_tiposervico from CreateComponents, or the lookup is
                // built around null editors.
                TipoServicoLookup = new TipoServicoViewLookup(this, le_tiposervico, te_tiposervico);
            }
        #endregion Survivor

        #region Auxiliares

            /// <summary>
            /// Set once in the constructor and shared by GetController and the request handlers.
            /// </summary>
            private TipoServicoController Controller
            {
                get;
                set;
            }

            /// <summary>
            /// Null until ConfigureLookups assigns it.
            /// </summary>
            TipoServicoViewLookup TipoServicoLookup
            {
                get;
                set;
            }
        #endregion Auxiliares

        #region Componentes

            /// <summary>
            /// These editor properties stay null until CreateComponents assigns them.
            /// </summary>
            DevExpress.XtraEditors.TextEdit te_codigo
            {
                get;
                set;
            }

            DevExpress.XtraEditors.TextEdit te_descricao
            {
                get;
                set;
            }

            DevExpress.XtraEditors.CalcEdit ce_valor
            {
                get;
                set;
            }

            public DevExpress.XtraEditors.SearchLookUpEdit le_tiposervico
            {
                get;
                set;
            }

            public DevExpress.XtraEditors.TextEdit te_tiposervico
            {
                get;
                set;
            }
        #endregion Componentes
    }
}
