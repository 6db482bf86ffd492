/*
 * Provides the edit form for bar-code label layouts: a code, a description and a print layout. The
 * form's controller saves records through insert, update and delete actions, and inserts are
 * tagged with the bar-code label purpose. Text fields are validated before every save except
 * delete. The layout picker is read-only and is filled from a lookup that is limited to one folder
 * and one system value. A button starts an external stock program with the session's credentials
 * and the current record's layout id, so the layout can be changed outside this form.
 */
using System;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    public class LayoutEtiquetaCodigoBarraViewEdit : YodaViewEdit<LayoutEtiquetaEntity>
    {
        /// <summary>
        /// Created once in the constructor, returned by GetController and used by all three
        /// registered save actions.
        /// </summary>
        private LayoutEtiquetaController Controller { get; set; }
                
        /// <summary>
        /// Built in ConfigureLookups and bound in Bind, so ConfigureLookups must run before Bind or
        /// the binding gets null.
        /// </summary>
        private Layout_ImpressaoViewLookup Layout_ImpressaoViewLookup { get; set; }


        //DEVEXPRESS
        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_Layout { get; set; }                
        private DevExpress.XtraEditors.SimpleButton btn_alterarLayout { get; set; }

        public LayoutEtiquetaCodigoBarraViewEdit()
            : base()
        {
            this.Controller = new LayoutEtiquetaController();

        }

        public override YodaController<LayoutEtiquetaEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create();            
            this.le_Layout = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();             
            // The picker only shows the bound layout. The layout is changed through
            // btn_alterarLayout instead.
            this.le_Layout.Enabled = false;            

            this.btn_alterarLayout = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().EditButton(), "Layout");
            this.btn_alterarLayout.Click += new EventHandler(AlterarLayout);
        }

        private void AlterarLayout(object sender, EventArgs e)
        {

                    // Runs the program found at the stock path with the argument string built from
                    // the current session and record.
                    MiscelaniaProcess.CallProcess(GetPath(), GetParametro());

        }

        /// <summary>
        /// Builds a single space-separated argument string from the module description, the session
        /// user's code, the decoded connection password, the database name, the literal tokens 1
        /// and 0, the bar-code purpose as an integer and the current entity's etiquetalayout.
        /// GetCurrent() must return a record, or the last term throws.
        /// </summary>
        private string GetParametro()
        {
            return Enumerations.GetEnumDescription(ModulosIntegracao.CodigoBarra) + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " " + MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password) + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + "  1 0 " + ((int)FinalidadeLayoutEtiqueta.CodigoBarra).ToString() + " " + base.GetCurrent().etiquetalayout.ToString();

        }

        private string GetPath()
        {
            string _response = string.Empty;
            // The using block disposes the configuration controller as soon as the path has been
            // read.
            using (Dalnovio.Feature.Configuracoes.ConfiguracoesController config = new Dalnovio.Feature.Configuracoes.ConfiguracoesController())
            {
                _response = config.GetPathEstoque();
            }
            return _response;
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(4);
            LayoutViewEdit.GetRow()
                .NewItem(te_codigo, 1, 4, 1)
                .SetItemText("Código")
                .BackToRow()
                .NewItem(te_descricao, 5, 8, 1)
                .SetItemText("Descrição")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(le_Layout, 1, 4,1)
                .SetItemText("Layout")
                .BackToRow()
                .NewItem(btn_alterarLayout, 5, 4, 1)
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            return LayoutViewEdit;
        }

        public override void Bind(LayoutEtiquetaEntity a_entity)
        {

            base.Bind(a_entity);
            BindTo(te_codigo, nameof(a_entity.codigo));
            BindTo(te_descricao, nameof(a_entity.descricao));
            // Links the lookup wrapper, not the raw editor, to the Layout property.
            BindTo(Layout_ImpressaoViewLookup, nameof(a_entity.Layout));
        }

        public override void RegisterRequestsActions()
        {

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                // Only inserts pass the bar-code purpose. Update and delete send just the entity.
                return this.Controller.Insert(a_sender as LayoutEtiquetaEntity, FinalidadeLayoutEtiqueta.CodigoBarra);
            }), YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.Controller.Update(a_sender as LayoutEtiquetaEntity);
            }), YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.Controller.Delete(a_sender as LayoutEtiquetaEntity);
            }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<LayoutEtiquetaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            // Delete skips the required-field checks, so a record with empty fields can still be
            // removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // A true predicate marks a failure. Null or "" fails, but a whitespace-only code
                // passes.
                validator.Push(te_codigo, x => x.codigo == null || x.codigo == String.Empty, @"O código é obrigatório");
                validator.Push(te_descricao, x => x.descricao == null || x.descricao == String.Empty, @"A descrição é obrigatória");
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.Layout_ImpressaoViewLookup = new Layout_ImpressaoViewLookup(this, this.le_Layout);
            LayoutController LayoutController = new LayoutController();

            var a_entity = new Layout_ImpressaoEntity();

            // These constraints limit the lookup rows to the folder from GetFolderEtiqueta and to
            // sistema 4. Each value is supplied through a YodaViewGetCurrentValue callback.
            Layout_ImpressaoViewLookup.PushConstraint(nameof(a_entity.folderid), new YodaViewGetCurrentValue(() => { return LayoutController.GetFolderEtiqueta(); }));
            Layout_ImpressaoViewLookup.PushConstraint(nameof(a_entity.sistema), new YodaViewGetCurrentValue(() => { return 4; }));
            
            LayoutController.Dispose();
        }
    }
}
