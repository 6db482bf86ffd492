/*
 * Maps the objetosservicos table in the servicos schema to an entity: scalar properties hold the
 * columns, and the virtual navigation properties are resolved through the foreign-key columns
 * named in their attributes. The constructor sets every new instance's grupoempresarial_id from
 * the current session entity, which is the column YodaGroupMode names, and sets situacao to
 * Locado. Three parser methods copy the entity into payloads for the new, change and delete
 * operations. Guid keys are written as text, except endereco_id, which the change payload receives
 * as a Guid?.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// The default listing shows the newest data_cadastro first. The serial-number ordering lists
    /// codigo second, so rows with the same numero_serie are ordered by codigo.
    /// </summary>
    [Table("objetosservicos", Schema = "servicos")]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "grupoempresarial_id")]
    [YodaViewOrderBy("Por Data", new[] { "data_cadastro" }, YodaViewOrderByDirection.Desc, Default = true)]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc)]
    [YodaViewOrderBy("Por Número de Série", new[] { "numero_serie", "codigo" }, YodaViewOrderByDirection.Asc)]
    public class AtivoEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("numero_serie")] NumeroSerie
        }


        #region DADOS

        [Key]
        public Guid objetoservico { get; set; }

        public Guid? tipo_id { get; set; }

        public Guid? grupoempresarial_id { get; set; }

        public Guid? produto { get; set; }

        public Guid? endereco_id { get; set; }

        public string codigo { get; set; }

        public string numero_serie { get; set; }

        public decimal precocompra { get; set; }

        public string observacao { get; set; }

        public Guid objetoservicobase { get; set; }

        public Guid? detentor_id { get; set; }

        public Guid? proprietario_id { get; set; }

        public Guid? pessoafisica_id { get; set; }

        [YodaViewDisplay("Data Cadastro")]
        public DateTime data_cadastro { get; set; }

        public Guid? id_contrato { get; set; }

        #endregion  

        #region Relacionamentos

        [ForeignKey("grupoempresarial_id")]
        public virtual GrupoEmpresarialEntity GrupoEmpresarial { get; set; }
        [ForeignKey("tipo_id")]
        public virtual CategoriaAtivoEntity Categoria { get; set; }
        [ForeignKey("produto")]
        public virtual ProdutoEntity Produto { get; set; }
        [YodaViewDisplay("Situação")]
        public SituacaoHistoricoAtivo situacao { get; set; }
        // An inner join in the view means an asset whose detentor_id has no matching Cliente is
        // left out of the listing.
        [ForeignKey("detentor_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteEntity Cliente { get; set; }
        // The same inner join applies to Paciente, so listed rows also need a matching
        // pessoafisica_id.
        [ForeignKey("pessoafisica_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Paciente", "nome")]
        public virtual PessoaFisicaEntity Paciente { get; set; }
        [ForeignKey("endereco_id")]
        public virtual EnderecoEntity Endereco { get; set; }
        #endregion


        public AtivoEntity() : base()
        {
            // Runs on every construction, so a current grupo empresarial must be available from
            // the session singleton wherever an AtivoEntity is created.
            grupoempresarial_id = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;
            situacao = SituacaoHistoricoAtivo.Locado;
        }

        #region Métodos
        // Nullable Guid fields such as tipo_id, produto and detentor_id go through Nullable
        // ToString, so the payload receives text instead of a Guid.
        public AtivoNovoAPI ParserToAtivoNovoAPI()
        {
            var api = new AtivoNovoAPI();
            api.objetoservico = objetoservico.ToString();
            api.tipo_id = tipo_id.ToString();
            api.grupoempresarial_id = grupoempresarial_id.ToString();
            api.produto_id = produto.ToString();
            api.codigo = codigo;
            api.numero_serie = numero_serie;
            api.precocompra = precocompra == null ? Decimal.Zero : precocompra;
            api.observacao = observacao;
            api.objetoservicobase = objetoservicobase.ToString();
            // The payloads carry only these fields (the change payload also endereco_id). Endereco,
            // pessoafisica_id, id_contrato and data_cadastro are not sent.
            api.detentor_id = detentor_id.ToString();
            // situacao is passed as the enum value itself, not converted to text like the keys.
            api.situacao = situacao;
            return api;
        }

        // Builds the same fields as the new payload, plus endereco_id. Keep the two methods in
        // step when a field is added.
        public AtivoAlterarAPI ParserToAtivoAlterarAPI()
        {
            var api = new AtivoAlterarAPI();
            api.objetoservico = objetoservico.ToString();
            api.tipo_id = tipo_id.ToString();
            api.grupoempresarial_id = grupoempresarial_id.ToString();
            api.produto_id = produto.ToString();
            api.codigo = codigo;
            api.numero_serie = numero_serie;
            api.precocompra = precocompra == null ? Decimal.Zero : precocompra;
            api.observacao = observacao;
            api.objetoservicobase = objetoservicobase.ToString();
            api.detentor_id = detentor_id.ToString();          
            api.situacao = situacao;  
            api.endereco_id = endereco_id;
            return api;
        }

        // Deletion identifies the asset only by its objetoservico key, written as text.
        public AtivoExcluirAPI ParserToAtivoExcluirAPI()
        {
            var api = new AtivoExcluirAPI();
            api.objetoservico = objetoservico.ToString();
            return api;
        }
        #endregion
    }
}
