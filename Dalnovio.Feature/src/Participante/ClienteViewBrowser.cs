/*
 * Editable list of ClienteEntity titled "Responsável Financeiro", whose edit view reuses that
 * title. Permissions come from the Parceiros module, and delete requests go to
 * ClienteController.Delete.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;

namespace Dalnovio.Feature.Participante
{
    public class ClienteViewBrowser : YodaViewBrowserEditDefault<ClienteEntity>
    {
        private static readonly String Titulo = "Responsável Financeiro";

        public ClienteViewBrowser() : base(Titulo)
        {
        }

        /// <summary>
        /// a_entity is ignored; every call returns a new edit view.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ClienteViewEdit(Titulo);
        }

        protected override void GerenciaPermissoes()
        {
            (new AcessoPerfilUsuarioController()).ReturnPermissoes(ModuloAcessoPerfilUsuario.Parceiros, LayoutView);
        }

        protected override void RegisterSpecificEvents()
        {
            // The as cast passes null to Delete when the sender is not a ClienteEntity.
            RegisterRequestEvent(a_sender => new ClienteController().Delete(a_sender as ClienteEntity), YodaViewAutoSaveRule.Delete);
        }
    }
}
