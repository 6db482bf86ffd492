/*
 * Assembles the logistics page from six groups in display order. The current-entity group comes
 * first, as on every page here, followed by the Expedicao, Triagem, OrdemServico, Viagem and
 * Etiqueta groups.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageLogistica : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        /// <summary>
        /// Each page creates its own group instances, so this page's PageGroupGeralEntidadeAtual is
        /// a separate object from the one on any other page.
        /// </summary>
        public PageLogistica() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupLogisticaExpedicao());
            Groups.Add(new PageGroupLogisticaTriagem());
            Groups.Add(new PageGroupLogisticaOrdemServico());
            Groups.Add(new PageGroupLogisticaViagem());
            Groups.Add(new PageGroupLogisticaEtiqueta());
        }

        public string GetCaption() {
            return "Logística";
        }

        public System.Drawing.Image GetImage() {
            return null;
        }

        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
