/*
 * Read-only product search tree ("Busca de produtos") loaded by full scan in TreeHide mode. While
 * registering constraints it installs a cell-style handler that colours the quantidade column from
 * a value on each node, and its actions get the Produtos module permissions applied to the layout.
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
using System.Drawing;
using System.Resources;
using DevExpress.XtraTreeList;
using static Dalnovio.Common.Utils.GUI;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    public class SaldoDisponivelViewBrowser : YodaViewBrowserReadOnly<SaldoDisponivelEntity>
    {
        public override string GetCaption()
        {
            return "Busca de produtos";
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.FullScan;                
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }
        
        public override void RegisterConstraints(SaldoDisponivelEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            // For every quantidade cell the handler tests the node's value at index 3: 0 or -2
            // paints light red (255,204,204), while 5 or null paints light green (204,255,204). A
            // non-null value that is not a boxed int makes the cast throw InvalidCastException.
            base.GridControl.GetLayout().ControlWrapper.SetNodeCellStyleEventHandler((object sender, GetCustomNodeCellStyleEventArgs e) =>
            {
                var t_tree_list = sender as TreeList;
                if (e.Column.FieldName == "quantidade")
                {
                    if (e.Node[3] != null && (int)e.Node[3] <= 0)
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 204, 204);
                    }
                    else
                    {
                        e.Appearance.BackColor = Color.FromArgb(204, 255, 204);
                    }
                }
            });
        }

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
            GerenciaPermissoes();
            
        }

        /// <summary>
        /// Applies the Produtos module permissions to this layout through a new
        /// AcessoPerfilUsuarioController, called after the base action registrations.
        /// </summary>
        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController t_controller = new AcessoPerfilUsuarioController();
            t_controller.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
        }
    }
}
