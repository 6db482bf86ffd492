/*
 * Detail grid of stock locations ("Locais de Estoque") belonging to a stock group. Deletion goes
 * through GrupoDeEstoqueLocalDeEstoqueController, and Init gates adding and removing rows on the
 * user's permission to create or change stock groups.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueLocalDeEstoqueViewBrowserEditDetail : YodaViewBrowserEditDetail<GrupoDeEstoqueLocalDeEstoqueEntity>
    {
        public override string GetCaption()
        {
            return "Locais de Estoque";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new GrupoDeEstoqueLocalDeEstoqueViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            base.RegisterRequestEvent((a_sender) =>
            {
                GrupoDeEstoqueLocalDeEstoqueController t_controller = new GrupoDeEstoqueLocalDeEstoqueController();
                return t_controller.Delete(a_sender as GrupoDeEstoqueLocalDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override void Init()
        {
            base.Init();            
            // The controller is disposed when the block ends; a single permission in the Produtos
            // module decides both the new and the remove buttons.
            using (AcessoPerfilUsuarioController t_acessoPerfilUsuarioController = new AcessoPerfilUsuarioController())
            {
                bool t_permite_insert = t_acessoPerfilUsuarioController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.CriarAlterarGruposDeEstoques, false);
                LayoutView.sb_new_record.Enabled = t_permite_insert;
                LayoutView.sb_remove_record.Enabled = t_permite_insert;
                // Alter stays hidden whatever the permission, so rows here are only added or
                // removed, never edited in place.
                LayoutView.sb_alter_record.Visible = false;
            }
        }
    }
}
