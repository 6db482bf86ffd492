/*
 * Carries the id, código and descrição of an existing grupo empresarial to the
 * ns.api_grupoempresarialalterar API, executed by GrupoEmpresarialController.Update.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_grupoempresarialalterar")]
    public class GrupoEmpresarialAlterarAPI : Dalnovio.API.APIModel
    {
        public string grupoempresarial { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
