/*
 * Detail grid of assemblies whose create, edit and delete buttons are enabled from the user's
 * Contrato-module permissions, which are checked once in the constructor. Deletes go through
 * PedidoItemMontagemController, and paging is full-scan. Editing reuses ViewEdit when it is set
 * and otherwise builds a PedidoItemMontagemViewEdit that is not stored.
 */
using System;
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemViewBrowserEditDetail : YodaViewBrowserEditDetail<PedidoItemMontagemEntity>
    {
        AcessoPerfilUsuarioController AcessoController
        {
            get;
            set;
        }
        /// <summary>
        /// AcessoController is never assigned in this class, so each call builds a new controller,
        /// and Permissao therefore builds two per check.
        /// </summary>
        AcessoPerfilUsuarioController GetAcessoController() => this.AcessoController ?? new AcessoPerfilUsuarioController();

        /// <summary>
        /// Fetches the Contrato-module permission set and asks TemPermissao whether it grants the
        /// operation; alerta defaults to false, and the constructor passes no value.
        /// </summary>
        bool Permissao(OperacaoAcessoPerfilUsuario operacao, bool alerta = false) => GetAcessoController().TemPermissao(GetAcessoController().ReturnPermissoes(ModuloAcessoPerfilUsuario.Contrato), operacao, alerta);

        /// <summary>
        /// Declared here but not read or written by any method in this class.
        /// </summary>
        List<Tuple<Action<object>, bool>> AfterRefreshCallbacks { get; set; }

        public PedidoItemMontagemViewBrowserEditDetail()
        {
            // The three flags are set from separate operations (AdicionarItemMontagem for create,
            // the generic Alterar for edit and ExcluirItemMontagem for delete), so they can differ
            // for the same user.
            this.enableCreateButton = Permissao(OperacaoAcessoPerfilUsuario.AdicionarItemMontagem);
            this.enableEditButton = Permissao(OperacaoAcessoPerfilUsuario.Alterar);
            this.enableDeleteButton = Permissao(OperacaoAcessoPerfilUsuario.ExcluirItemMontagem);
        }

        public override string GetCaption()
        {
            return "Montagem";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
                return new PedidoItemMontagemViewEdit();
            return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // The as cast passes null to Delete when the sender is not a PedidoItemMontagemEntity.
            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    a_sender =>
                    {
                        return new PedidoItemMontagemController().Delete(a_sender as PedidoItemMontagemEntity);
                    }
                ),
                YodaViewAutoSaveRule.Delete
            );
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.FullScan;
        }
    }
}
