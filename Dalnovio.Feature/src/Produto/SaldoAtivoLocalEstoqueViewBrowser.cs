/*
 * Read-only tree browser of asset balances per stock location, loaded by full scan in TreeHide
 * mode with the Produtos module permissions applied to its layout. When base.Init throws an
 * ArgumentException, the quoted key in its message is treated as a stock-location id and looked up
 * among assets BaseAtivoController reports as inconsistent; a match is explained with the asset's
 * serial number, its establishment and its stock location's establishment. Anything else ends in a
 * generic error message.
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
    public class SaldoAtivoLocalEstoqueViewBrowser : YodaViewBrowserReadOnly<SaldoAtivoLocalEstoqueEntity>
    {
        public override string GetCaption()
        {
            return "Saldo de Ativos - Local de Estoque";
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.FullScan;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }

        public override void RegisterConstraints(SaldoAtivoLocalEstoqueEntity a_entity)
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

        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController t_controller = new AcessoPerfilUsuarioController();
            t_controller.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
        }

        public override void Init()
        {
            // The inner catch handles ArgumentException first; any other exception, or a key with
            // no matching equipment, reaches the generic message below.
            try
            {
                try
                {
                    base.Init();
                }catch(ArgumentException e)
                {
                    // GetChaveRepetida extracts the quoted key from the exception message and
                    // GetInfoAtivo returns the first inconsistent asset whose IdLocalDeEstoque
                    // equals it.
                    BaseAtivoController.InfoAtivo t_info = GetInfoAtivo(e);
                    // A bare throw rethrows the original exception with its stack trace, and the
                    // outer catch turns it into the generic message.
                    if (t_info == null)
                        throw;
                    // After this specific message Init returns normally; the outer handler is not
                    // reached.
                    GUI.ErrorMessage(MsgAtivoInconsistente(t_info));
                }
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(string.Format("Houve um erro ao listar os saldos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same extraction as in the stock-group browser: the text between the first ": '" and the
        /// next single quote, so "Key: 'L7' exists" gives "L7", or an empty string when the marker
        /// is missing.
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

        /// <summary>
        /// Joins two sentences with a blank line and fills {0} serial number, {1} establishment,
        /// {2} stock location and {3} that location's establishment; serial S1 at establishment A
        /// with location L of establishment B yields the inconsistency sentence for S1, then one
        /// naming A, L and B.
        /// </summary>
        protected string MsgAtivoInconsistente(BaseAtivoController.InfoAtivo info)
        {
            string s1 = "O ativo {0} encontra-se num estado inconsistente.";
            string s2 = "Seu estabelecimento é \"{1}\", mas seu local de estoque, \"{2}\", é do estabelecimento \"{3}\".";

            return string.Format(string.Join(Environment.NewLine + Environment.NewLine, new string[] {s1, s2 }),
                info.NumeroSerie, info.Estabelecimento, info.LocalDeEstoque, info.EstabelecimentoLocalDeEstoque); 
        }
    }
}
