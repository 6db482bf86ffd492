/*
 * Maps the financas.contratos table with a reduced set of contract columns and the same
 * establishment grouping as the fuller contract entity. Its joins to establishment, client and
 * patient are lighter. It sorts by datainicial alone by default and offers only the
 * undo-processing payload, without the perfilcontrato helpers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.EntidadeEmpresarial;

using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;

namespace Dalnovio.Feature.Contrato
{
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento")]
    [YodaViewOrderBy("Por Data", new string[] { "datainicial" }, YodaViewOrderByDirection.Desc, Default = true)]
    [YodaViewOrderBy("Por Número", new string[] { "codigo" })]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" })]
    [Table("contratos", Schema = "financas")]
    public class ContratoSimpleEntity : YodaEntity
    {
        [Key]
        public Guid contrato { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Número", DataType = YodaDataType.Text)]
        public string codigo { get; set; }
        // descricao has no display attribute here, though the "Por Descrição" order sorts on it.
        public string descricao { get; set; }

        public Guid estabelecimento { get; set; }

        public Guid conta { get; set; }

        [YodaViewDisplay("Data Inicial", DataType=YodaDataType.Date)]
        public DateTime datainicial { get; set; }
        
        [YodaViewDisplay("Finalizado?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public bool cancelado { get; set; }

        public Guid participante { get; set; }

        public Nullable<Guid> pessoafisica { get; set; }

        public Char perfilcontrato { get; set; }

        public TipoContrato tipocontrato { get; set; }

        // Joins the simple establishment entity and displays only nomefantasia, not the
        // establishment code.
        [ForeignKey("estabelecimento")]
        [YodaViewForeignKeyDisplay("Estabelec.", "nomefantasia")]
        public virtual EstabelecimentoSimpleEntity Estabelecimento { get; set; }

        [ForeignKey("participante")]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteSimpleEntity Cliente { get; set; }

        public String telefones { get; set; }

        public Boolean usa_aditivo { get; set; }

        // Declared with a left join for the nullable pessoafisica key, but it carries no display
        // attribute.
        [ForeignKey("pessoafisica")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual PessoaFisicaSimpleEntity Paciente { get; set; }
        public Guid pedido_id { get; set; }

        // Copies only the key, like the fuller entity's method, so either entity can start the
        // same undo-processing call.
        public ContratoDesprocessarAPI ParserToContratoDesprocessarAPI()
        {
            var contratoDesprocessar = new ContratoDesprocessarAPI();
            contratoDesprocessar.contrato = this.contrato;
            return contratoDesprocessar;
        }
    }
}
