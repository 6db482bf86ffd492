/*
 * Builds the edit form for an EmpresaEntity: code, corporate name, identification type, document,
 * and a searchable business-group picker with a companion text box. The overrides create the
 * controls, place them, build the group lookup, bind each control to an entity field, wire the
 * type-change event and register the save requests. Bind uses GrupoEmpresarialLookup, which only
 * ConfigureLookups assigns, so that step has to run first. Saving goes through the one
 * EmpresaController made in the constructor, with Insert or Update chosen by the autosave rule.
 * Except on Delete, GetValidator adds checks for the required fields, the document length and, for
 * PessoaJuridica, the CNPJ check.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq.Expressions;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EmpresaViewEdit : YodaViewEdit<EmpresaEntity>
    {
        #region Classes

        /// <summary>
        /// Created once in the constructor and shared by GetController and both request delegates,
        /// so inserts and updates go through the same instance.
        /// </summary>
        private EmpresaController Controller { get; set; }
        #endregion
        #region References to BussinesInternalLookups.

        /// <summary>
        /// Stays null until ConfigureLookups runs, and Bind passes it to BindTo.
        /// </summary>
        private GrupoEmpresarialViewLookup GrupoEmpresarialLookup { get; set; }
        #endregion

        #region Components

        #region Input Controls

        private TextEdit te_codigo { get; set; }
        private TextEdit te_razao_social { get; set; }
        private ImageComboBoxEdit cb_tipo_identificacao { get; set; }
        private TextEdit te_documento { get; set; }
        #endregion

        #region Lookup Controls

        /// <summary>
        /// Searchable picker for the business group; the validator reports a missing group against
        /// this control.
        /// </summary>
        private SearchLookUpEdit le_grupo_empresarial { get; set; }
        /// <summary>
        /// Companion text box handed to GrupoEmpresarialViewLookup together with the picker, and
        /// placed beside it in the first layout row.
        /// </summary>
        private TextEdit te_grupo_empresarial { get; set; }
        #endregion

        #endregion


        #region Events

        private void EventTipoIdentificacaoSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 gets the first pattern and any other index gets the second. The mask only
            // shapes typing; GetValidator still checks the length and, for PessoaJuridica, IsCnpj.
            if (cb_tipo_identificacao.SelectedIndex == 0)
                LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_documento, "AA.AAA.AAA/AAAA-00");
            else
                LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_documento, "000.000.000-00");
        }
        #endregion

        #region Init

        public EmpresaViewEdit()
        {
            Controller = new EmpresaController();
        }

        public override YodaController<EmpresaEntity> GetController()
        {
            return Controller;
        }

        #endregion

        #region Configurations

        /// <summary>
        /// GetLayout, Bind, ConfigureLookups and RegisterDefaultEvents all dereference these
        /// controls, so they must be created here before those run. The combo box is built from
        /// TipoIdenficicacao.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_razao_social = LayoutControlComponentDesigner.TextEdit().Create(true);
            cb_tipo_identificacao = LayoutControlComponentDesigner.ComboBox().Create<TipoIdenficicacao>();
            te_documento = LayoutControlComponentDesigner.TextEdit().Create(true);
            le_grupo_empresarial = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_grupo_empresarial = LayoutControlComponentDesigner.TextEdit().Create();
        }
        /// <summary>
        /// Define as posições dos componentes no display da aplicação.
        /// </summary>
        /// <returns></returns>
        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows are filled below: the group picker with its text box, then code, then
            // corporate name, then type beside document. Each BackToRow or BackToLayoutControl
            // climbs back up the builder before the next item or row is added.
            LayoutViewEdit.AddRows(5);
            LayoutViewEdit.GetRow().NewItem(le_grupo_empresarial, 1, 5, 1, true).SetItemText("Grupo Empresarial", true, false).BackToRow()
                .NewItem(te_grupo_empresarial, 6, 7, 1, true)
                .BackToRow().BackToLayoutControl()
            .GetRow().NewItem(te_codigo, 1, true).SetItemText("Código", true, false).BackToRow()
                .BackToLayoutControl()
            .GetRow().NewItem(te_razao_social, 1, true).SetItemText("Razão Social", true, false).BackToRow()
                .BackToLayoutControl()
            .GetRow().NewItem(cb_tipo_identificacao, 1, 5, 1, true).SetItemText("Tipo", true, false).BackToRow()
                .NewItem(te_documento, 6, 7, 1, true).SetItemText("Documento", true, false).BackToRow()
                .BackToLayoutControl().Build();

            return LayoutViewEdit;
        }
        /// <summary>
        /// Função chamada após o carregamento dos dados de acordo com as definições no método GetController
        /// </summary>
        /// <param name="a_entity"></param>
        public override void Bind(EmpresaEntity a_entity)
        {
            //Vincular a entidade principal
            base.Bind(a_entity);

            //Vincular cada campo com o campo da entidade
            BindTo(te_codigo, "codigo");
            BindTo(te_razao_social, "razaosocial");
            BindTo(cb_tipo_identificacao, "tipoidentificacao");
            BindTo(te_documento, "Documento");

            // Binds the lookup helper, not le_grupo_empresarial, to GrupoEmpresarial. The helper
            // is null unless ConfigureLookups has already run.
            BindTo(GrupoEmpresarialLookup, "GrupoEmpresarial");
        }
        /// <summary>
        /// Cria o lookup de grupo empresarial vinculado aos seus componentes.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Ties the picker and its text box to this view through one lookup object.
            GrupoEmpresarialLookup = new GrupoEmpresarialViewLookup(this, le_grupo_empresarial, te_grupo_empresarial);
        }
        /// <summary>
        /// Registra as ações de inclusão e de atualização da entidade.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(delegate (Object a_sender)
            {
                // "as" yields null when the sender is not an EmpresaEntity, and that null is
                // passed to Controller.Insert unchanged.
                return Controller.Insert(a_sender as EmpresaEntity);
            }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(delegate (Object a_sender)
            {
                // Same as the insert delegate, but used for YodaViewAutoSaveRule.Update.
                return Controller.Update(a_sender as EmpresaEntity);
            }, YodaViewAutoSaveRule.Update);

        }
        /// <summary>
        /// Define os eventos dos componentes.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // Attaching the handler here is what makes the document mask follow the type
            // selection.
            cb_tipo_identificacao.SelectedIndexChanged += EventTipoIdentificacaoSelectedIndexChanged;
        }
        #endregion

        #region Validator
        /// <summary>
        /// Define as validações dos campos obrigatórios e do documento, exceto na exclusão.
        /// </summary>
        /// <param name="a_autoSaveAction"></param>
        public override YodaValidator<EmpresaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Starts from the base validator and adds to it; for Delete it is returned without the
            // field rules.
            YodaValidator<EmpresaEntity> l_validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate describes the failing state and is pushed with the control that
                // shows the message. Null or empty fails; whitespace passes.
                l_validator.Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                l_validator.Push(te_razao_social, x => x.razaosocial == null || x.razaosocial == string.Empty, "A razão social é obrigatória");
                // Null fails, and any length other than 11 or 14 fails; for example, 12
                // characters. With 14 characters and PessoaJuridica, IsCnpj must accept the value.
                // Fourteen characters with another type, or 11 with any type, pass on length
                // alone.
                l_validator.Push(te_documento, x => (
                    x.Documento == null || (x.Documento.Length != 14 && x.Documento.Length != 11) ||
                    (x.Documento.Length == 14 && (x.tipoidentificacao == TipoIdenficicacao.PessoaJuridica) && !MiscelaniaValida.IsCnpj(x.Documento))
                ), "O documento é inválido");
                // Both null and Guid.Empty count as no group chosen.
                l_validator.Push(le_grupo_empresarial, x => x.grupoempresarial == null || x.grupoempresarial == Guid.Empty, "O grupo empresarial é obrigatório");

            }
            return l_validator;
        }
        #endregion
    }
}
