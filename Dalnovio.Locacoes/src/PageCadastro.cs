/*
 * Assembles the registration page. The constructor creates its groups once, in display order, and
 * the interface getters expose a fixed caption, no image and that group list.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    /// <summary>
    /// Registration page holding the current-entity group, the registration group and its Consulta group.
    /// </summary>
    public class PageCadastro : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageCadastro() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupCadastro());
            Groups.Add(new PageGroupCadastroConsulta());
        }

        public string GetCaption() {
            return "Cadastro";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        /// <summary>
        /// Hands back the stored list itself rather than a copy, so callers share it and can modify
        /// it.
        /// </summary>
        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
