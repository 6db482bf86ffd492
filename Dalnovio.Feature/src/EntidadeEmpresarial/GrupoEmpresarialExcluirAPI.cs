/*
 * Carries only the grupo empresarial id to the ns.api_grupoempresarialexcluir API, executed by
 * GrupoEmpresarialController.Delete.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_grupoempresarialexcluir")]
    public class GrupoEmpresarialExcluirAPI : Dalnovio.API.APIModel
    {
        public string grupoempresarial { get; set; }
    }
}
