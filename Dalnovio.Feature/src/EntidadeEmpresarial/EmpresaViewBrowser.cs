/*
 * Lists EmpresaEntity records under the caption "Empresa" and opens a new EmpresaViewEdit to edit
 * one. After the base preparation it hides the new-record button, so this browser gives no way to
 * start a record.
 */
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EmpresaViewBrowser : YodaViewBrowserEdit<EmpresaEntity>
    {
        #region Methods
        public override string GetCaption()
        {
            return "Empresa";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new EmpresaViewEdit();
        }
        #endregion

        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = false;
        }
    }
}
