/*
 * Read-only desktop browser over RelatorioAtivoCategoriaEntity rows. It disables the edit view and
 * hides the record buttons after base preparation. After the base conditions, it adds an
 * establishment condition on the estabelecimento column.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    public class AtivoViewCategoriaBrowser : YodaViewBrowser<RelatorioAtivoCategoriaEntity>
    {
        public override string GetCaption()
        {
            return "Relatório de Ativo por Categoria";
        }
        public override bool NeedViewEdit()
        {
            return false;
        }
        public override void Prepare()
        {
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            // Buttons are hidden after base.Prepare(), which keeps the category report view-only,
            // as NeedViewEdit returning false already implies.
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;
            this.LayoutView.sb_remove_record.Visible = false;
        }

        public override void RegisterConditions(RelatorioAtivoCategoriaEntity a_entity)
        {
            // Base conditions first, then the establishment expression is pushed over them.
            base.RegisterConditions(a_entity);
            //registra a condição na baseview
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<RelatorioAtivoCategoriaEntity>("estabelecimento", true));
        }
    }
}
