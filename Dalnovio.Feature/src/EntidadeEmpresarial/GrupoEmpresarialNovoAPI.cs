/*
 * Carries the id, código and descrição of a new grupo empresarial to the
 * ns.api_grupoempresarialnovo API, executed by GrupoEmpresarialController.Insert.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_grupoempresarialnovo")]
    public class GrupoEmpresarialNovoAPI : Dalnovio.API.APIModel
    {
        public string idgrupoempresarial { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
