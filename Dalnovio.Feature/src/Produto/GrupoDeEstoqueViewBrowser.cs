/*
 * Desktop-mode browser of stock groups ("Grupos de Estoques") with new, alter and remove buttons.
 * Prepare makes the three buttons visible, Init enables them only for users allowed to create or
 * change stock groups, and deletion is routed to GrupoDeEstoqueController.
 */
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using System.ComponentModel.DataAnnotations;
using DevExpress.XtraEditors;
using System.Data.Common;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraTreeList;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueViewBrowser : YodaViewBrowserEdit<GrupoDeEstoqueEntity>
    {
        public override string GetCaption()
        {
            return "Grupos de Estoques";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new GrupoDeEstoqueViewEdit();
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
          this.SetLayoutMode(YodaViewLayoutMode.Desktop);
          base.Prepare();
            LayoutView.sb_new_record.Visible = true;
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;
        }

        public override void Init()
        {
            // Only Enabled is changed here while Prepare sets Visible, so a user lacking the
            // permission sees the buttons disabled rather than hidden.
            base.Init();
            using (AcessoPerfilUsuarioController t_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController())
            {
                // Unlike the local-de-estoque detail, alter is kept visible here and gated by the
                // same CriarAlterarGruposDeEstoques check as insert and remove.
                bool t_permite_insert = t_acessoPerfilUsuarioController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.CriarAlterarGruposDeEstoques, false);
                LayoutView.sb_new_record.Enabled = t_permite_insert;
                LayoutView.sb_alter_record.Enabled = t_permite_insert;
                LayoutView.sb_remove_record.Enabled = t_permite_insert;
            }
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();            

            // Deletion under the Delete auto-save rule creates a new GrupoDeEstoqueController per
            // call and returns its Delete result.
            base.RegisterRequestEvent((a_sender) =>
            {
                GrupoDeEstoqueController t_controller = new GrupoDeEstoqueController();
                return t_controller.Delete(a_sender as GrupoDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Delete);  
        }
    }
}
