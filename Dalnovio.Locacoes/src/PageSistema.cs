/*
 * Assembles the Sistema page from four groups: the current-entity group, PageGroupSistemaSeguranca
 * with its login and user routes, PageGroupSistemaEntidadeEmpresarial and the Configuracoes group.
 * They are created once and returned in that order.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageSistema : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageSistema() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupSistemaSeguranca());
            Groups.Add(new PageGroupSistemaEntidadeEmpresarial());
            Groups.Add(new PageGroupSistemaConfiguracoes());
        }

        public string GetCaption() {
            return "Sistema";
        }

        /// <summary>
        /// Returns null, so the page has no image.
        /// </summary>
        public System.Drawing.Image GetImage() {
            return null;
        }

        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
