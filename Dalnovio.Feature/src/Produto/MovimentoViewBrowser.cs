/*
 * Editable browser for Movimento records, opened with a fixed MovimentoViewEdit. It applies the
 * Produtos module permissions to its layout after the base actions are registered. It lists only
 * records that satisfy either of two establishment conditions: one on the origin field and one on
 * the destination field.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.CoreApplication;
    using Dalnovio.Framework.Yoda;

    public class MovimentoViewBrowser : YodaViewBrowserEdit<MovimentoEntity>
    {
        public override string GetCaption() => "Movimento";

        /// <summary>
        /// a_entity is ignored. Each call returns a new edit view built with the same fixed
        /// arguments.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new MovimentoViewEdit(false,null,false);

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Runs after the base registration, so the permissions act on the view's final set of
            // actions.
            GerenciaPermissoes();
        }
        private void GerenciaPermissoes()
        {
            var permissoes = new AcessoPerfilUsuarioController();
            permissoes.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);

        }

        public override void RegisterConditions(MovimentoEntity a_entity)
        {
            base.RegisterConditions(a_entity);

            // The OR group means a record matching the condition on estabelecimento_origem, or the
            // one on estabelecimento_destino, passes.
            this.PushCondition(
                new YodaExpConditionOrGroup(
                    CoreApplicationAuthenticationController.ExpressionForEstabelecimento<MovimentoEntity>("estabelecimento_origem"),
                    CoreApplicationAuthenticationController.ExpressionForEstabelecimento<MovimentoEntity>("estabelecimento_destino"))
                );
        }
    }

}
