/*
 * Maps the ns.empresas table for the Yoda framework, grouped by grupoempresarial and listed by
 * código or razão social, and converts a row into the request models for creating or altering an
 * empresa. The CPF/CNPJ is not stored as one field: Documento composes it from raizcnpj and
 * ordemcnpj, or from cpf, depending on tipoidentificacao. Both parser methods send that composed
 * value as identificacao.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Npgsql;
using NpgsqlTypes;
using Newtonsoft.Json;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Table("empresas", Schema = "ns")]
    [YodaGroupMode(Dalnovio.Framework.Yoda.YodaGroupMode.GrupoEmpresarial, "grupoempresarial")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Razão Social", new[] { "razaosocial" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class EmpresaEntity : Dalnovio.Framework.Yoda.YodaEntity
    {

        [Key]
        public Guid empresa { get; set; }
        public Guid? grupoempresarial { get; set; }
        [YodaViewDisplay("Código", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }
        [YodaViewDisplay("Razão Social")]
        [YodaViewFiltered("")]
        public string razaosocial { get; set; }
        // Must be set before Documento is assigned, because the setter picks which field to fill
        // from it.
        public TipoIdenficicacao tipoidentificacao { get; set; }
        public string raizcnpj { get; set; }
        public string ordemcnpj { get; set; }
        public string cpf { get; set; }
        public string cnae { get; set; }
        public DateTime? inicioexercicio { get; set; }
        public string descricao { get; set; }

        [ForeignKey("grupoempresarial")]
        [YodaViewForeignKeyDisplay("Grupo Empresarial", "codigo")]
        public virtual GrupoEmpresarialEntity GrupoEmpresarial { get; set; }

        [YodaViewDisplay("CPF/CNPJ")]
        [NotMapped]
        public string Documento {
            // Pessoa física and CEI read cpf, and every other type concatenates root and order.
            // Because string concatenation treats null as empty, a missing part yields just the
            // other part.
            get
            {
                if (tipoidentificacao == TipoIdenficicacao.PessoaFisica || tipoidentificacao == TipoIdenficicacao.CEI)
                {
                    return cpf;
                }

                return raizcnpj + ordemcnpj;
            }
            set
            {
                // All three fields are cleared first, so an input that fails the length checks
                // leaves the document empty rather than keeping a stale value.
                raizcnpj = string.Empty;
                ordemcnpj = string.Empty;
                cpf = string.Empty;

                string only_alphanumeric_indentificacao = value.OnlyAlphaNumeric();

                if(!String.IsNullOrEmpty(only_alphanumeric_indentificacao))
                {
                    // Any identification type without a case here falls through the switch,
                    // leaving all three fields empty.
                    switch (tipoidentificacao)
                    {
                        case TipoIdenficicacao.PessoaJuridica:
                            if (only_alphanumeric_indentificacao.Length == 14)
                            {
                                // For a 14-character value such as 12345678000190, raizcnpj gets
                                // the first 8 characters (12345678) and ordemcnpj the last 6
                                // (000190).
                                raizcnpj = only_alphanumeric_indentificacao.Substring(0, 8);
                                ordemcnpj = only_alphanumeric_indentificacao.Substring(8, 6);
                            }
                            break;
                        case TipoIdenficicacao.PessoaFisica:
                            // Only exactly 11 characters are kept; any other length leaves cpf
                            // empty.
                            if (only_alphanumeric_indentificacao.Length == 11)
                            {
                                cpf = only_alphanumeric_indentificacao;
                            }
                            break;
                        case TipoIdenficicacao.CEI:
                            if (only_alphanumeric_indentificacao.Length == 11)
                            {
                                cpf = only_alphanumeric_indentificacao;
                            }
                            break;
                    }
                }
            }
        }

        // Builds the creation request. cnae and inicioexercicio are not part of it, so they reach
        // the backend only through the alter-general-data request.
        public EmpresaNovoAPI ParserToEmpresaNovoAPI()
        {
            EmpresaNovoAPI resultado = new EmpresaNovoAPI();
            resultado.idempresa = empresa.ToString();
            // A null grupoempresarial becomes an empty string, since Nullable<Guid>.ToString()
            // returns empty when no value is set.
            resultado.grupoempresarial = grupoempresarial.ToString();
            resultado.codigo = codigo;
            resultado.razaosocial = razaosocial;
            resultado.identificacao = Documento;
            resultado.descricao = descricao;

            return resultado;
        }

        // Builds the alter-general-data request, which, unlike the creation request, also carries
        // cnae as codigocnae and the fiscal-year start.
        public EmpresaAlterarDadosGeraisAPI ParserToEmpresaAlterarDadosGeraisAPI()
        {
            EmpresaAlterarDadosGeraisAPI resultado = new EmpresaAlterarDadosGeraisAPI();
            resultado.empresa = empresa.ToString();
            resultado.grupoempresarial = grupoempresarial.ToString();
            resultado.codigo = codigo;
            resultado.razaosocial = razaosocial;
            resultado.identificacao = Documento;
            resultado.descricao = descricao;
            resultado.codigocnae = cnae;
            resultado.inicioexecicio = inicioexercicio;
            resultado.empresa = empresa.ToString();

            return resultado;
        }
    }
}
