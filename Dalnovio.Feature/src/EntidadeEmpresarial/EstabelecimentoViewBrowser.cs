/*
 * Lists EstabelecimentoEntity records under the caption "Estabelecimento" and opens a new
 * EstabelecimentoViewEdit whatever entity is passed. After the base preparation it hides the
 * new-record button, so no record can be started here.
 */
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EstabelecimentoViewBrowser : YodaViewBrowserEdit<EstabelecimentoEntity>
    {
        #region Methods

        public override string GetCaption()
        {
            return "Estabelecimento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new EstabelecimentoViewEdit();
        }
        #endregion

        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = false;
        }
    }
}
