/*
 * Carries the fields for creating an empresa through the ns.api_empresanovo API.
 * EmpresaEntity.ParserToEmpresaNovoAPI fills it, EmpresaController.Insert executes it, and
 * identificacao holds the composed CPF/CNPJ.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_empresanovo")]
    public class EmpresaNovoAPI : Dalnovio.API.APIModel
    {
        public string idempresa { get; set; }
        public string grupoempresarial { get; set; }
        public string codigo { get; set; }
        public string identificacao { get; set; }
        public string razaosocial { get; set; }
        public string descricao { get; set; }
    }
}
