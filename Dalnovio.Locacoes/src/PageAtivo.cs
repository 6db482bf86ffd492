/*
 * Builds the equipment page from a fixed pair of groups, the current-entity group first and then
 * the equipment group. Both are created once in the constructor and handed out through
 * GetPageGroups.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageAtivo : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageAtivo() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupAtivoEquipamento());
        }

        public string GetCaption() {
            return "Equipamento";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        /// <summary>
        /// Returns the same list instance on every call, so any change a caller makes to it alters
        /// this page's groups.
        /// </summary>
        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
