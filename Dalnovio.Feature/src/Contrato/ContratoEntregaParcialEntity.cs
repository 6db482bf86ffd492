/*
 * Maps rows of the vw_contratos_locacao_entrega_parcial view in the locacoes schema onto a Yoda
 * entity. Its attributes choose which columns the browse grid shows, filters and sorts by. Plain
 * Guid properties hold the foreign key values. The virtual navigation properties resolve those
 * keys to establishment, client and patient records, and a named field of each is shown in the
 * grid.
 */
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_contratos_locacao_entrega_parcial", Schema = "locacoes")]
    [YodaViewOrderByAttribute("Por Data", new string[] {"datainicial", "codigo"}, YodaViewOrderByDirection.Desc, Default = true)]
    [YodaViewOrderByAttribute("Por Número", new string[] {"codigo"}, YodaViewOrderByDirection.Asc)]
    [YodaViewOrderByAttribute("Por Descrição", new string[] {"descricao"})]
    public class ContratoEntregaParcialEntity : YodaEntity
    {
        [Key]
        public Guid contrato { get; set; }

        // The value is held as a string but displayed with the integer data type; every filtered
        // column in this entity passes the same empty string to YodaViewFiltered.
        [YodaViewDisplay("Número", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        public string descricao { get; set; }
        public Guid estabelecimento { get; set; }
        public Guid conta { get; set; }

        [YodaViewDisplay("Data Inicial", DataType = YodaDataType.Date)]
        public DateTime datainicial { get; set; }
        
        public DateTime? prazo_minimo_devolucao { get; set; }

        // The grid column is labelled "Finalizado?" while its value comes from the view's
        // cancelado column.
        [YodaViewDisplay("Finalizado?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public Boolean cancelado { get; set; }

        public Guid participante { get; set; }
        // Nullable, so contracts without a patient still load; it backs the Paciente navigation
        // below.
        public Guid? pessoafisica { get; set; }
        public char perfilcontrato { get; set; }
        public TipoContrato tipocontrato { get; set; }

        [YodaViewDisplay("Endereço")]
        [YodaViewFiltered("")]
        public String endereco { get; set; }

        [YodaViewDisplay("Tipo de Negócio")]
        [YodaViewFiltered("")]
        public String tiponegocio { get; set; }

        [YodaViewDisplay("Pedido")]
        [YodaViewFiltered("")]
        public string pedido { get; set; }

        public Boolean podeencerrar { get; set; }
        public long numero { get; set; }
        public Boolean processa_primeira_locacao { get; set; }

        [YodaViewDisplay("Itens a liberar?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public Boolean existe_item_liberado_sem_os { get; set; }

        // Each ForeignKey names the Guid property above that supplies the key, and the display
        // attribute's second argument picks the related field that is shown, such as nomefantasia.
        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplay("Estabelec.", "nomefantasia")]
        public virtual EstabelecimentoSimpleEntity Estabelecimento { get; set; }

        [ForeignKey("participante")]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteSimpleEntity Cliente { get; set; }

        // LEFT join because pessoafisica is nullable; the patient lookup shows its name.
        [ForeignKey("pessoafisica")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual PessoaFisicaSimpleEntity Paciente { get; set; }

        public Boolean usa_aditivo { get; set; }

        public bool usa_entrega_parcial { get; set; }

        public Guid pedido_id { get; set; }
    }
}
