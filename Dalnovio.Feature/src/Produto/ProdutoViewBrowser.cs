/*
 * Editable browser for product records, using the Desktop layout with the new, alter and remove
 * buttons shown. A constraint fixes the locacao field to true. After the constraints are
 * registered, the Produtos module permissions are applied to the layout, so they act on the button
 * visibility that Prepare set.
 */
namespace Dalnovio.Feature.Produto
{
    using System.Windows.Forms;

    using Dalnovio.API;
    using Dalnovio.Framework.CoreApplication;
    using Dalnovio.Framework.Yoda;

    public class ProdutoViewBrowser : YodaViewBrowserEdit<ProdutoEntity>
    {
        public override string GetCaption() => "Produto";
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new ProdutoViewEdit();

        /// <summary>
        /// Returns false even though GetViewEdit supplies a ProdutoViewEdit.
        /// </summary>
        public override bool NeedViewEdit() => false;

        public override void Prepare()
        {
            // The layout mode is set before base.Prepare runs.
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            // Set after base.Prepare, so these three buttons are visible whatever the base
            // preparation chose.
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;
        }

        public override void RegisterConstraints(ProdutoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            // The getter always returns true, so only rental products are listed and new ones are
            // rental products.
            this.PushConstraint("locacao", new YodaViewGetCurrentValue(() => { return true; }));

            // Runs after the constraint is pushed and after Prepare has set the buttons.
            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            var permissoes = new AcessoPerfilUsuarioController();
            permissoes.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);

        }




    }
}
