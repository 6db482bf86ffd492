/*
 * List of price tables bound to the business group of the current database session.
 * RegisterConstraints pushes the session's group id for id_grupoempresarial, and
 * RegisterConditions adds a filter expression built for the same column. RegisterRequestsActions
 * then hands the layout view to the permission controller under the Pedidos module. Editing opens
 * a new TabelaDePrecoViewEdit per request.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoViewBrowser : YodaViewBrowserEdit<TabelaDePrecoEntity>
    {
        public override void RegisterConstraints(TabelaDePrecoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // The lambda reads GrupoEmpresarial.Id from the singleton session each time it is
            // evaluated, not once at registration, so it tracks the session's current group.
            base.PushConstraint("id_grupoempresarial"
                                , new YodaViewGetCurrentValue(() => SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id)
                                , true);
        }
        
        public override string GetCaption()
        {
            return "Tabela de Preço";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new TabelaDePrecoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Runs after the base actions are registered, so the permission step sees the layout
            // view with those actions in place.
            GerenciaPermissoes();
        }

        public override void RegisterConditions(TabelaDePrecoEntity a_entity)
        {
            base.RegisterConditions(a_entity);


            // The expression comes from CoreApplicationAuthenticationController for the
            // id_grupoempresarial column of TabelaDePrecoEntity.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<TabelaDePrecoEntity>("id_grupoempresarial"));
        }

        private void GerenciaPermissoes()
        {
            var AcessoController = new AcessoPerfilUsuarioController();
            // Permissions are looked up for the Pedidos module and applied with LayoutView passed
            // in.
            AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, LayoutView);
        }
    }
}
