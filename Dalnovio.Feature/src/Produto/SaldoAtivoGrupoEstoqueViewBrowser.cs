/*
 * Read-only tree browser of asset balances per stock group, loaded by full scan in TreeHide mode.
 * After the base action registrations the Produtos module permissions are applied to the layout,
 * and Init turns any loading exception into an error message. GetChaveRepetida and GetInfoAtivo
 * pull a quoted key out of an ArgumentException message and look it up among assets that
 * BaseAtivoController reports as inconsistent.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraEditors;
using System.Data.Common;
using System.Data;
using Dalnovio.Common.Database;
using DevExpress.XtraBars;
using System.Reflection.Emit;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using DevExpress.XtraTreeList;
using static Dalnovio.Common.Utils.GUI;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    public class SaldoAtivoGrupoEstoqueViewBrowser : YodaViewBrowserReadOnly<SaldoAtivoGrupoEstoqueEntity>
    {
        public override string GetCaption()
        {
            return "Saldo de Ativos - Grupo de Estoque";
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.FullScan;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }

        public override void RegisterConstraints(SaldoAtivoGrupoEstoqueEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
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
        /// Hands the Produtos module and this layout to ReturnPermissoes, using a fresh controller
        /// per call.
        /// </summary>
        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController t_controller = new AcessoPerfilUsuarioController();
            t_controller.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
        }

        /// <summary>
        /// Every exception from base.Init, ArgumentException included, is shown with its message
        /// and not rethrown.
        /// </summary>
        public override void Init()
        {
            try
            {
                base.Init();
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(string.Format("Houve um erro ao listar os saldos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the text between the first ": '" and the next single quote: for "Key: 'L7'
        /// exists" the start index lands on L and the end on the quote after 7, giving "L7".
        /// Returns an empty string when the marker is absent.
        /// </summary>
        protected string GetChaveRepetida(System.ArgumentException e)
        {
            string t_trechoChave = ": '";
            if (e.Message.Contains(t_trechoChave))
            {
                int t_inicio = e.Message.IndexOf(t_trechoChave) + t_trechoChave.Length;
                int t_fim = e.Message.IndexOf("\'", t_inicio + 1);

                return e.Message.Substring(t_inicio, t_fim - t_inicio);
            }
            else
                return "";
        }

        /// <summary>
        /// Compares the extracted key with each inconsistent asset's IdLocalDeEstoque and returns
        /// the first match, or null when nothing matches.
        /// </summary>
        protected BaseAtivoController.InfoAtivo GetInfoAtivo(System.ArgumentException e)
        {
            BaseAtivoController t_controller = new BaseAtivoController();
            string t_chave_repetida = GetChaveRepetida(e);

            BaseAtivoController.InfoAtivo t_info = t_controller
                .AtivosComEstadoInconsistente()
                .Where(ia => ia.IdLocalDeEstoque == t_chave_repetida)
                .FirstOrDefault();
            return t_info;
        }        
    }
}
