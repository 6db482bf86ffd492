/*
 * Models a rental contract as read from financas.vw_contratos_locacao, grouped by estabelecimento
 * and offering three sort orders. It has filterable display columns and joins to the
 * establishment, the requesting establishment, the client, the patient and the contract file.
 * Besides holding data, it answers two yes/no questions from the single-character perfilcontrato.
 * It also produces the payload that undoes a contract's processing, and that payload carries only
 * the contract key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;

using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// The default order is datainicial then codigo, descending; the number and description orders
    /// use the attribute's default direction.
    /// </summary>
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento")]
    [YodaViewOrderBy("Por Data", new string[] { "datainicial", "codigo" }, YodaViewOrderByDirection.Desc, Default = true)]
    [YodaViewOrderBy("Por Número", new string[] { "codigo" })]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" })]
    [Table("vw_contratos_locacao", Schema = "financas")]
    public class ContratoEntity : YodaEntity
    {
        [Key]
        public Guid contrato { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Número", DataType = YodaDataType.Text)]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição", DataType = YodaDataType.Text)]
        public string descricao { get; set; }

        public Guid estabelecimento { get; set; }

        // Nullable, and its navigation EstabelecimentoSolicitante is declared with a left join, so
        // contracts with no requesting establishment are not dropped from the listing.
        public Nullable<Guid> estabelecimentosolicitante { get; set; }

        public Guid conta { get; set; }

        [YodaViewDisplay("Data Inicial", DataType=YodaDataType.Date)]
        public DateTime datainicial { get; set; }

        public Nullable<DateTime> prazo_minimo_devolucao { get; set; }

        // The cancelado column is the one labelled and filtered as "Finalizado?".
        [YodaViewDisplay("Finalizado?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public bool cancelado { get; set; }

        public Guid participante { get; set; }

        public Nullable<Guid> pessoafisica { get; set; }

        // A single-character profile code; 'T' and 'V' are tested by the two helper methods at the
        // end of the class.
        public Char perfilcontrato { get; set; }

        public TipoContrato tipocontrato { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Endereço")]
        public string endereco{ get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Tipo de Negócio")]
        public string tiponegocio { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Pedido")]
        public string pedido { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Situação Pedido")]
        public string situacao_pedido { get; set; }

        public Boolean podeencerrar { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Contrato Origem")]
        public string contrato_complementado_codigo { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Cliente Origem")]
        public string contrato_complementado_participante { get; set; }

        // Nullable key of the contract's file; the ArquivoContrato navigation resolves through it.
        public Guid? arquivo_contrato_id { get; set; }

        public long numero { get; set; }

        public bool processa_primeira_locacao { get; set; }

        public string numero_externo { get; set; }

        public Guid? id_proposta { get; set; }

        [YodaViewDisplay("Nome da Obra")]
        public string nome_obra { get; set; }

        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplay("Cod. Estabelec.", "codigo")]
        [YodaViewForeignKeyDisplay("Estabelec.", "nomefantasia")]
        public virtual EstabelecimentoLeanEntity Estabelecimento { get; set; }

        [ForeignKey("estabelecimentosolicitante")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Cod. Estabel. Solic.", "codigo")]
        [YodaViewForeignKeyDisplay("Estabel. Solic.", "nomefantasia")]
        public virtual EstabelecimentoLeanEntity EstabelecimentoSolicitante { get; set; }

        [ForeignKey("participante")]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteSimpleEntity Cliente { get; set; }

        [YodaViewDisplay("Telefones")]
        public string telefones { get; set; }

        public Boolean usa_aditivo { get; set; }

        public bool usa_entrega_parcial { get; set; }

        [YodaViewDisplay("Vendedor")]
        public String vendedor { get; set; }

        // pessoafisica is nullable, so this navigation also uses a left join and keeps contracts
        // that have no patient.
        [ForeignKey("pessoafisica")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Paciente", "nome")]
        public virtual PessoaFisicaSimpleEntity Paciente { get; set; }
        public Guid pedido_id { get; set; }

        [ForeignKey("arquivo_contrato_id")]
        public virtual ArquivoContratoEntity ArquivoContrato { get; set; }

        // Excluded from mapping, so it stays null after a load unless code sets it.
        [NotMapped]
        public String cliente_nome
        {
            get;
            set;
        }

        // Only the key is copied, so the rest of the entity need not be loaded for this payload.
        public ContratoDesprocessarAPI ParserToContratoDesprocessarAPI()
        {
            var contratoDesprocessar = new ContratoDesprocessarAPI();
            contratoDesprocessar.contrato = this.contrato;
            return contratoDesprocessar;
        }

        // Uses an exact, case-sensitive char match: perfilcontrato 'T' gives true, while 't' or
        // 'V' gives false.
        public bool DeTransferenciaEntreFiliais()
        {
            return this.perfilcontrato == 'T';
        }

        // Runs the same check against 'V'. Since one char holds one value, a contract can never
        // satisfy both helpers.
        public bool DeVendaDeAtivos()
        {
            return this.perfilcontrato == 'V';
        }
    }
}
