/*
 * Loads the field settings for one module and a set of requested fields, returning them keyed by
 * field so callers can look up each field directly.
 */
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.LGPD
{
    class CampoModuloController : YodaController<CampoModuloEntity>
    {
        public Dictionary<CampoEnum, CampoModuloEntity> getCamposModulos(ModuloEnum modulo, CampoEnum[] campos)
        {
            YodaRepository<CampoModuloEntity> repository = new YodaRepository<CampoModuloEntity>(false);
            // Fields with no matching row are simply absent from the result, and an empty campos
            // array yields an empty dictionary.
            var listaCampos = repository.RetriveAll(c => ((campos.Contains(c.campo))) && (c.modulo == modulo));
            Dictionary<CampoEnum, CampoModuloEntity> lista = new Dictionary<CampoEnum, CampoModuloEntity>();
            if (listaCampos != null && listaCampos.Count() > 0)
            {
                foreach (CampoModuloEntity campoModulo in listaCampos)
                    lista.Add(campoModulo.campo, campoModulo);
            }
            return lista;
        }
    }
}
