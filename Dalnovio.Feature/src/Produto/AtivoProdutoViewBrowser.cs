/*
 * Read-only desktop browser over RelatorioAtivoProdutoEntity rows. It has no edit view and hides
 * the record buttons once the base layout is prepared. It also narrows the listing with an
 * establishment condition on the estabelecimento column.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    public class AtivoProdutoViewBrowser : YodaViewBrowser<RelatorioAtivoProdutoEntity>
    {
        public override string GetCaption()
        {
            return "Relatório de Ativo por Produto";
        }
        public override bool NeedViewEdit()
        {
            return false;
        }
        public override void Prepare()
        {
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            // These buttons are hidden only after base.Prepare() has run, so no record can be
            // added, altered or removed from this grid.
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;
            this.LayoutView.sb_remove_record.Visible = false;
        }

        public override void RegisterConditions(RelatorioAtivoProdutoEntity a_entity)
        {
            // The base conditions go in before the establishment expression is pushed.
            base.RegisterConditions(a_entity);
            //registra a condição na baseview
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<RelatorioAtivoProdutoEntity>("estabelecimento", true));
        }
    }
}
