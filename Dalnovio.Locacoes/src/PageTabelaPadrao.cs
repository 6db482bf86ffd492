/*
 * Assembles the Tabela Padrão page from just two groups, the current-entity group and
 * PageGroupTabelaPadraoGeral. Both are built once in the constructor and exposed unchanged by
 * GetPageGroups.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageTabelaPadrao : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageTabelaPadrao() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupTabelaPadraoGeral());
        }

        public string GetCaption() {
            return "Tabela Padrão";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
