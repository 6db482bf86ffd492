/*
 * Maps each row of vw_objetosservicos_cliente in the crm schema to an entity that links to its
 * category, product, business group, holder, address, patient and contract. The class-level
 * attributes offer three list orderings, with newest registration date as the default. Each
 * navigation property is resolved through the nullable id column named in its ForeignKey
 * attribute, and the four marked as left joins still return the row when that id is null or has no
 * match.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

using System.ComponentModel.DataAnnotations;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Contrato;


namespace Dalnovio.Feature.Negocio
{
    [Table("vw_objetosservicos_cliente", Schema = "crm")]
    [YodaViewOrderBy("Por Data", new string[] { "data_cadastro" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType))]
    [YodaViewOrderBy("Por Número de Série", new string[] { "numero_serie", "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType))]
    public class AtivoClienteEntity : YodaEntity
    {
        // This string is the only [Key] column, while objetoservico is not marked as key, so
        // entity identity depends on this value being unique per row of the view.
        [Key]
        public System.String ativo_contrato_composition { get; set; }
        public System.Guid objetoservico { get; set; }
        public System.Nullable<System.Guid> tipo_id { get; set; }
        public System.Nullable<System.Guid> grupoempresarial_id { get; set; }
        public System.Nullable<System.Guid> produto { get; set; }
        public System.Nullable<System.Guid> endereco_id { get; set; }


        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public System.String codigo { get; set; }
        public System.String nome { get; set; }

        [YodaViewDisplay("Número de Série")]
        [YodaViewFiltered("")]
        public System.String numero_serie { get; set; }

        [YodaViewFiltered("")]
        public System.Decimal precocompra { get; set; }
        public System.String observacao { get; set; }
        public System.Guid objetoservicobase { get; set; }

        public System.Nullable<System.Guid> detentor_id { get; set; }
        public System.Nullable<System.Guid> proprietario_id { get; set; }
        public System.Guid id_cliente { get; set; }

        public System.DateTime data_cadastro { get; set; }

        public System.Nullable<System.Guid> pessoafisica_id { get; set; }
        public System.Nullable<System.Guid> id_contrato { get; set; }


        #region LinksExternos

        [ForeignKey("grupoempresarial_id")]
        public virtual GrupoEmpresarialEntity GrupoEmpresarial { get; set; }

        [ForeignKey("tipo_id")]
        public virtual CategoriaAtivoEntity Categoria { get; set; }

        // The product is shown by its especificacao column under the label "Nome".
        [ForeignKey("produto")]
        [YodaViewForeignKeyDisplay("Nome", "especificacao")]
        public virtual ProdutoEntity Produto { get; set; }

        // Although it sits in the LinksExternos region, situacao is a plain enum value with no
        // foreign key.
        [YodaViewDisplay("Situação")]
        public SituacaoHistoricoAtivo situacao { get; set; }

        // The holder is joined through detentor_id, not id_cliente or proprietario_id, and the
        // left join keeps assets with no holder in the results.
        [ForeignKey("detentor_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ClienteEntity Cliente { get; set; }

        [ForeignKey("endereco_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual EnderecoEntity Endereco { get; set; }

        // The patient is shown by name, and the left join keeps rows whose pessoafisica_id is
        // null.
        [ForeignKey("pessoafisica_id")]
        [YodaViewForeignKeyDisplay("Paciente", "nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual PessoaFisicaEntity Paciente { get; set; }

        [ForeignKey("id_contrato")]
        [YodaViewForeignKeyDisplay("Contrato", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ContratoEntity Contrato { get; set; }
        #endregion
    }
}
