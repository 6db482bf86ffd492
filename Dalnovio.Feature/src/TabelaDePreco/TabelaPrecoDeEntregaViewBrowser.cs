/*
 * List of delivery price tables limited to the current session's business group.
 * RegisterConstraints pushes the group id from the database session singleton for
 * id_grupoempresarial. Permissions under the Pedidos module are applied after the base actions.
 * Editing opens a new TabelaPrecoDeEntregaViewEdit per request.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaViewBrowser : YodaViewBrowserEdit<TabelaPrecoDeEntregaEntity>
    {
        public override void RegisterConstraints(TabelaPrecoDeEntregaEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // The group id is read from the session each time the delegate runs. Unlike
            // TabelaDePrecoViewBrowser, this browser pushes no filter condition for the column.
            base.PushConstraint("id_grupoempresarial"
                                , new YodaViewGetCurrentValue(() => SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id)
                                , true);
        }

        public override string GetCaption()
        {
            return "Tabela Preço de Entrega";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new TabelaPrecoDeEntregaViewEdit();
        }


        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            var AcessoController = new AcessoPerfilUsuarioController();
            // Uses the Pedidos module, the same one the price table browser uses, and passes
            // LayoutView to ReturnPermissoes.
            AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, LayoutView);
        }
    }
}
