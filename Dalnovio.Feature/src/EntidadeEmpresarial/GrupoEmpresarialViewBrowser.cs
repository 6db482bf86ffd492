/*
 * Lists GrupoEmpresarialEntity records under the caption "Grupo Empresarial" and opens a
 * GrupoEmpresarialViewEdit to edit one. Once base preparation is done, it hides the new-record
 * button.
 */
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class GrupoEmpresarialViewBrowser : YodaViewBrowserEdit<GrupoEmpresarialEntity>
    {
        #region Methods

        public override string GetCaption()
        {
            return "Grupo Empresarial";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // a_entity is ignored; each call builds a new view.
            return new GrupoEmpresarialViewEdit();
        }
        #endregion

        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = false;
        }
    }
}
