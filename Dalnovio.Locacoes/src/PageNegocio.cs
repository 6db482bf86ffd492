/*
 * Assembles the Pedido page from five groups created once in the constructor: the current entity,
 * the two price-table groups, the order group PageGroupNegocioNegocio and reports. GetPageGroups
 * returns them in that order.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageNegocio : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageNegocio() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupNegocioTabelaDePreco());
            Groups.Add(new PageGroupNegocioTabelaPrecoDeEntrega());
            Groups.Add(new PageGroupNegocioNegocio());
            Groups.Add(new PageGroupNegocioRelatorio());
        }

        public string GetCaption() {
            return "Pedido";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        /// <summary>
        /// Returns the stored list, not a copy.
        /// </summary>
        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
