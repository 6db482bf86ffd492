/*
 * Read-only desktop browser that lists RelatorioAtivoEntity rows. It opens no edit view, hides the
 * record buttons after base setup, and adds an establishment condition on top of the base
 * conditions.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    public class AtivoPorNumeroSerieViewBrowser : YodaViewBrowser<RelatorioAtivoEntity>
    {
        public override string GetCaption()
        {
            return "Relatório de Ativo";
        }
        public override bool NeedViewEdit()
        {
            return false;
        }
        public override void Prepare()
        {
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            // The add, alter and remove buttons are hidden after base.Prepare(), so the grid stays
            // view-only, in line with NeedViewEdit returning false.
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;
            this.LayoutView.sb_remove_record.Visible = false;
        }

        public override void RegisterConditions(RelatorioAtivoEntity a_entity)
        {
            // Base conditions are registered first. The establishment restriction on the
            // estabelecimento column is then pushed on top of them.
            base.RegisterConditions(a_entity);
            //registra a condição na baseview
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<RelatorioAtivoEntity>("estabelecimento", true));
        }
    }
}
