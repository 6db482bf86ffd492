/*
 * Configures the read-only overall stock balance view through overrides of the generic read-only
 * browser: a fixed caption, full-scan paging, the TreeHide grid mode, and a permission pass over
 * the layout after the base actions are registered. The constraint override only defers to the
 * base.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraEditors;
using System.Data.Common;
using Dalnovio.Common.Database;
using DevExpress.XtraBars;
using System.Reflection.Emit;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using DevExpress.XtraTreeList;
using static Dalnovio.Common.Utils.GUI;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Read-only overall stock balance with ISM module permissions applied to its layout.
    /// </summary>
    public class SaldoAtivoViewBrowser : YodaViewBrowserReadOnly<SaldoAtivoEntity>
    {
        public override string GetCaption()
        {
            return "Saldo de Ativos";
        }

        public override YodaPagingMode GetPagingMode()
        {
            // FullScan paging is chosen here, as in the other stock balance browsers.
            return YodaPagingMode.FullScan;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }

        public override void RegisterConstraints(SaldoAtivoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);                 
        }

        /// <summary>
        /// Acts only when the sender is a TreeList; a focused node that has children is left as is,
        /// and otherwise ExpandAll runs on it before the tree is redrawn.
        /// </summary>
        void DoubleClickSelect(object sender, EventArgs e)
        {
            if (sender is TreeList)
            {
                TreeList t_tree_list = sender as TreeList;
                if (t_tree_list.FocusedNode.HasChildren)
                    return;
                t_tree_list.FocusedNode.ExpandAll();
                t_tree_list.Refresh();
            }
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();            
            // Permissions are applied after the base actions so they can adjust those buttons.
            GerenciaPermissoes();
            
        }

        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController t_controller = new AcessoPerfilUsuarioController();
            // Permissions come from the Produtos module, the same module used by every other
            // balance browser in this namespace.
            t_controller.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
        }
    }
}
