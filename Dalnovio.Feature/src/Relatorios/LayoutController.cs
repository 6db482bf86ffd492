/*
 * Controller for print layouts. It finds the layouts linked to a named view through the dynamic
 * analysis records, and it resolves a layout folder key from a module and system pair.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalnovio.Feature.Relatorios
{
    public class LayoutController : YodaController<Layout_ImpressaoEntity>
    {
        /// <summary>
        /// Loads the analysis, view and layout tables in full and joins them in memory:
        /// analysis.nsview_id to view.id, then the analysis key to layout.add_id. It keeps only
        /// rows whose view_name equals a_view_name exactly.
        /// </summary>
        public List<Layout_ImpressaoEntity> RetrieveLayoutByView(string a_view_name)
        {                       
            
            var analiseRepository = new YodaRepository<AnaliseDinamicaEntity>();
            var analisedinamicaList = analiseRepository.RetriveAll();

            var viewRepository = new YodaRepository<ViewEntity>();
            var viewList = viewRepository.RetriveAll();

            var layoutImpressaoRepository = new YodaRepository<Layout_ImpressaoEntity>();
            var layoutImpressaoList = layoutImpressaoRepository.RetriveAll();

            // The key is cast to Guid? to match the nullable add_id, so layouts with a null add_id
            // never join.
            var valuesQueryings = analisedinamicaList.Join(viewList, add => add.nsview_id, view => view.id, (add, view) => new { add = add, view = view })
                         .Join(layoutImpressaoList, a => (Guid?)a.add.analisedinamicadedados, relatorio => relatorio.add_id, (a, relatorio) => new { a = a, relatorio = relatorio }).Where(a => a.a.view.view_name == a_view_name).Select(a => a.relatorio).ToList();
            
            return valuesQueryings;
        }

        /// <summary>
        /// Returns the matching folder's layoutrelatoriofolder as text, or an empty string when
        /// RetriveOne finds no row for that modulo and sistema.
        /// </summary>
        public string GetFolder(int a_modulo, byte a_sistema)
        {
            string _response = string.Empty;
            using (YodaRepository<Layout_FolderEntity> _repositorioDoFolder = new YodaRepository<Layout_FolderEntity>())
            {
                var __returnRetrieveOne = _repositorioDoFolder.RetriveOne(x => x.modulo == a_modulo && x.sistema == a_sistema);
                if (__returnRetrieveOne != null)
                {
                    _response = __returnRetrieveOne.layoutrelatoriofolder.ToString();
                }
            }
            return _response ;
        }

        public string GetFolderEtiqueta()
        {
            // Fixed pair for label folders; it inherits GetFolder's empty-string result when
            // nothing matches.
            return GetFolder(7, 4);
        }
    }
}
