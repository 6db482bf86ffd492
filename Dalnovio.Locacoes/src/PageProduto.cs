/*
 * Assembles the Produto page from four groups in fixed order: the current entity, then Componente,
 * Produto and Consulta. The list is built in the constructor and returned as is.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageProduto : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageProduto() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupProdutoComponente());
            Groups.Add(new PageGroupProdutoProduto());
            Groups.Add(new PageGroupProdutoConsulta());
        }

        public string GetCaption() {
            return "Produto";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        /// <summary>
        /// Callers receive this page's own list object.
        /// </summary>
        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
