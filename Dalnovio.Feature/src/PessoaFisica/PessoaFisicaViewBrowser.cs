/*
 * Two list browsers, one for person categories and one for persons, each pass a static title to
 * the base browser and to the edit form they open. GetViewEdit ignores the entity it receives and
 * builds a new edit form on every call. Permissions are read from the Parceiros module, and the
 * delete request creates a new controller for each call.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using Dalnovio.Feature;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using System.Linq.Expressions;
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;

namespace Dalnovio.Feature.PessoaFisica
{
    public class CategoriaPessoaFisicaViewBrowser : YodaViewBrowserEditDefault<CategoriaPessoaFisicaEntity>
    {
        private static readonly string Titulo = "Categoria de Pessoa Física";

        public CategoriaPessoaFisicaViewBrowser()
            : base(Titulo)
        {
        }

        /// <summary>
        /// The form gets the same title as the list, so both windows read alike.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new CategoriaPessoaFisicaViewEdit(Titulo);

        /// <summary>
        /// Browser actions are enabled according to the user's Cadastros permissions.
        /// </summary>
        protected override void GerenciaPermissoes() => new AcessoPerfilUsuarioController().ReturnPermissoes(ModuloAcessoPerfilUsuario.Parceiros, LayoutView);
        
        protected override void RegisterSpecificEvents()
        {
            // Removal from the list goes straight through the controller's Delete.
            this.RegisterRequestEvent((a_sender) => new CategoriaPessoaFisicaController().Delete(a_sender as CategoriaPessoaFisicaEntity), YodaViewAutoSaveRule.Delete);
        }

    }

    public class PessoaFisicaViewBrowser : YodaViewBrowserEditDefault<PessoaFisicaEntity>
    {
        private static readonly string Titulo = "Pessoa Física";

        public PessoaFisicaViewBrowser()
            : base(Titulo)
        {
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new PessoaFisicaViewEdit(Titulo);

        /// <summary>
        /// Uses the same Parceiros module as the category browser, so both lists follow one
        /// permission set.
        /// </summary>
        protected override void GerenciaPermissoes() => new AcessoPerfilUsuarioController().ReturnPermissoes(ModuloAcessoPerfilUsuario.Parceiros, LayoutView);
        
        /// <summary>
        /// Removing a row calls the service Delete; no Cadastros permission check is made here,
        /// unlike Update.
        /// </summary>
        protected override void RegisterSpecificEvents()
        {
            // The sender is cast with as, so a sender that is not a PessoaFisicaEntity arrives at
            // Delete as null.
            this.RegisterRequestEvent((a_sender) => new PessoaFisicaController().Delete(a_sender as PessoaFisicaEntity), YodaViewAutoSaveRule.Delete);
        }

    }
}
