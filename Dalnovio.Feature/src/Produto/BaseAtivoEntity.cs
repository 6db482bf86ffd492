/*
 * Maps an asset to the vw_objetosservicosbase view in the servicos schema and describes how the
 * Yoda listing shows, filters, orders and groups it. Rows are grouped by estabelecimento and
 * listed by codigo by default. They can also be listed by serial number, with codigo breaking
 * ties. Contract, rental value, exit date, address and status text are plain values read from the
 * view, while related records hang off nullable foreign keys. The NotMapped members are not read
 * from the view.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;

namespace Dalnovio.Feature.Produto
{
    [Table("vw_objetosservicosbase", Schema="servicos")]
    [YodaGroupMode(Dalnovio.Framework.Yoda.YodaGroupMode.Estabelecimento, "estabelecimento")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Número de Série", new string[] {"numero_serie","codigo"}, YodaViewOrderByDirection.Asc)]
    public partial class BaseAtivoEntity: YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("numero_serie")] NumeroSerie,
            [Description("especificacao")] Especificacao
        }

        // objetoservicobase is the key and the identifier sent in every request built by the
        // partial class. Being a non-nullable Guid, it always converts to text.
        [Key]
        public Guid objetoservicobase { get; set; }
        public Guid? tipo_id { get; set; }
        public Guid? grupoempresarial_id { get; set; }
        public Guid? produto { get; set; }
        public Guid? endereco_id { get; set; }
        public Guid? localdeestoque { get; set; }

        // Not read from the view, so it stays null unless something assigns it.
        [NotMapped]
        public LocacoesAtivoEntity VersaoAtivoAtual { get; set; }

        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        public string codigo { get; set; }

        [ForeignKey("produto")]
        [YodaViewForeignKeyDisplay("Produto", "especificacao")]
        public virtual ProdutoEntity Produto { get; set; }

        // numero_serie is what the listing shows and orders by, while the requests build the
        // serial from prefixo_numero_serie and sufixo_numero_serie. Editing only this property
        // does not change what is sent.
        [YodaViewDisplay("Número de Série")]
        [YodaViewFiltered("")]
        public string numero_serie { get; set; }
        public decimal? precocompra { get; set; }
        public string observacao { get; set; }

        public string especificacao { get; set; }

        // situacao holds the status as an enum and is what update requests send. situacao_str is
        // the text the listing shows and filters on.
        public SituacaoAtivo situacao { get; set; }

        [YodaViewDisplay("Situação")]
        [YodaViewFiltered("")]
        public string situacao_str { get; set; }

        public Int32 expedicao { get; set; }
        public Guid? pessoafisica_id { get; set; }
        public Guid? detentor_id { get; set; }

        public Guid id_conjunto_anexo { get; set; }
        public Guid? itemfaturamento { get; set; }

        [YodaViewDisplay("Contrato")]
        [YodaViewFiltered("")]
        public string contrato { get; set; }

        [YodaViewDisplay("Valor Locação")]
        [YodaViewFiltered("")]
        public decimal? valor_locacao { get; set; }

        [YodaViewDisplay("Data Saída", DataType=YodaDataType.Date)]
        [YodaViewFiltered("")]
        public DateTime? data_saida { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Endereço")]
        public string endereco { get; set; }

        public string nota_fiscal { get; set; }
        public string origem { get; set; }
        public DateTime? data_aquisicao { get; set; }
        public Guid? estabelecimento { get; set; }
        // Prefix and suffix are concatenated in that order to form the serial number sent in
        // requests.
        public string prefixo_numero_serie { get; set; }
        public string sufixo_numero_serie { get; set; }
        public string importacao_hash { get; set; }

        public TipoLocalDeEstoque tipo { get; set; }
        
        [NotMapped]
        public Guid? itemcontrato { get; set; }

        // Not read from the view. The conversion methods send attributes only when this list has
        // been filled, and they treat null the same as empty.
        [NotMapped]
        public virtual List<AtivoAtributoEntity> Atributos { get; set; }

        [ForeignKey("grupoempresarial_id")]
        public virtual GrupoEmpresarialEntity GrupoEmpresarial { get; set; }

        // The holder is joined with a left join, so assets with no detentor_id still appear in the
        // listing.
        [ForeignKey("detentor_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteEntity Cliente { get; set; }

        [ForeignKey("endereco_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual EnderecoEntity Endereco { get; set; }

        // Also a left join, so assets without a linked person stay in the list.
        [ForeignKey("pessoafisica_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Paciente", "nome")]
        public virtual PessoaFisicaEntity Paciente { get; set; }
        
        // This relation and the listing's grouping both use the estabelecimento column.
        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplay("Estabelecimento", "codigo")]
        public virtual EstabelecimentoLeanEntity Estabelecimento { get; set; }

        // A left join, so assets without a stock location are still listed. Requests send
        // localdeestoque as text, which is empty when it is null.
        [ForeignKey("localdeestoque")]
        [YodaViewForeignKeyDisplay("Local de Estoque", "nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }
    }
}
