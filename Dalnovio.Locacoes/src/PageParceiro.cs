/*
 * Assembles the Parceiros page from three groups: the current entity, then Participante, then
 * PessoaFisica. They are built once per page instance and returned by reference from
 * GetPageGroups.
 */
using System.Collections.Generic;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Locacoes
{
    public class PageParceiro : ICoreApplicationPage
    {
        private List<ICoreApplicationPageGroup> Groups {
            get;
            set;
        }

        public PageParceiro() {
            Groups = new List<ICoreApplicationPageGroup>();

            Groups.Add(new PageGroupGeralEntidadeAtual());
            Groups.Add(new PageGroupParceiroParticipante());
            Groups.Add(new PageGroupParceiroPessoaFisica());
        }

        public string GetCaption() {
            return "Parceiros";
        }

        /// <summary>
        /// No image is supplied for this page; the method returns null.
        /// </summary>
        public System.Drawing.Image GetImage() {
            return null;
        }

        public List<ICoreApplicationPageGroup> GetPageGroups() {
            return Groups;
        }
    }
}
