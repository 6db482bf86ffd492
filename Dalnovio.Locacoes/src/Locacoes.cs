using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    /// <summary>
    /// The rental application the shell runs: its ribbon pages, built once, so the routes the
    /// shell registers are the ones it later looks up for favourites and recents.
    /// </summary>
    public class Locacoes : ICoreApplication
    {
        private List<ICoreApplicationPage> Pages {
            get;
            set;
        }

        public Locacoes() {
            Pages = new List<ICoreApplicationPage>();

            // After the licence the shell renames Pages[5].Groups[3].ItemLinks[3], the
            // "Encerramento" button of PageNegocio, so PageNegocio is the sixth page. Profile
            // permissions find pages by the module names (Sistema, Parceiros, Produto, Pedido).
            // PageAtivo repeats the Equipamento route of PageProduto and stays out.
            Pages.Add(new PageSistema());
            Pages.Add(new PageTabelaPadrao());
            Pages.Add(new PageCadastro());
            Pages.Add(new PageParceiro());
            Pages.Add(new PageProduto());
            Pages.Add(new PageNegocio());
            Pages.Add(new PageLogistica());
        }

        public ApplicationType GetApplication() {
            return ApplicationType.Locacoes;
        }

        public List<ICoreApplicationPage> GetPages() {
            return Pages;
        }
    }
}
