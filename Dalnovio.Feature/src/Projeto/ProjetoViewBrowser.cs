/*
 * Lists projects as a tree and opens ProjetoViewEdit for editing. Rows are limited to the user's
 * establishment, and deletion is wired to ProjetoController.Delete, which sends the delete payload
 * through the API. Prepare sets a large desktop layout and shows the new, alter and remove
 * buttons.
 */
using Dalnovio.Common.Utils;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using Dalnovio.Feature.EntidadeEmpresarial;
using static Dalnovio.Framework.CoreApplication.CoreApplicationAuthenticationController;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Projeto
{
    public class ProjetoViewBrowser : YodaViewBrowserEdit<ProjetoEntity>
    {

        public override string GetCaption()
        {
            return "Projeto";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ProjetoViewEdit();
        }


        /// <summary>
        /// Tree mode works from the parent link that ProjetoEntity marks on projetopai.
        /// </summary>
        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Delete goes through the API payload, not a repository delete; insert and update are
            // registered by ProjetoViewEdit.
            RegisterRequestEvent(a_sender => new ProjetoController().Delete(a_sender as ProjetoEntity), YodaViewAutoSaveRule.Delete);
            GerenciaPermissoes();

        }

        public override void RegisterConditions(ProjetoEntity a_entity)
        {
            // Filters the listing on estabelecimento_id using the authentication controller's
            // establishment expression.
            base.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<ProjetoEntity>("estabelecimento_id"));
        }



        private void GerenciaPermissoes()
        {
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // Size and layout mode are set before base.Prepare runs, and the record buttons are
            // made visible after it.
            PrefWidth = MiscelaniaExtensionForm.Width_Large;
            PrefHeight = MiscelaniaExtensionForm.Height_Large;
            SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();

            LayoutView.sb_new_record.Visible = true;
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;
        }

    }
}
