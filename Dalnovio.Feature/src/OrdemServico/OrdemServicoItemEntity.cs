/*
 * Maps one row of the ordensservicositens table, a service item of an order, and builds the
 * payloads for creating, editing and deleting it. Each parser reads only this instance's fields
 * and writes every Guid as a string through ToString, so the payloads carry ids as text. An item
 * links a technical service (servicotecnico), its parent order (ordemservico) and an order service
 * object (ordemservicoobjetoservico). Only the technical service is joined for the list, which
 * shows its code and description as columns.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Items are listed newest first by lastupdate.
    /// </summary>
    [YodaViewOrderByAttribute("Por Criação", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [Table("ordensservicositens", Schema = "servicos")]
    public class OrdemServicoItemEntity : YodaEntity
    {
        // Primary key, and the only field the delete payload sends.
        [Key]
        public Guid ordemservicoitem { get; set; }
        public Guid servicotecnico { get; set; }
        public Guid ordemservico { get; set; }
        public decimal valortotal { get; set; }
        public Guid ordemservicoobjetoservico { get; set; }
        public DateTime lastupdate { get; set; }

        // The left join keeps an item in the list even when no servicotecnico row matches; its
        // code and description columns are then empty.
        [ForeignKey("servicotecnico")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Código", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Descrição", "descricao")]
        public ServicoTecnicoEntity ServicoTecnico { get; set; }

        // Unit value is set to the total, so each item is treated as a single unit.
        public OrdemServicoItemNovoAPI ParserToOrdemServicoItemNovoAPI()
        {
            var ora = new OrdemServicoItemNovoAPI();
            ora.ordemservicoitem = this.ordemservicoitem.ToString();
            ora.servicotecnico = this.servicotecnico.ToString();
            ora.ordemservico = this.ordemservico.ToString();
            ora.valortotal = this.valortotal;
            // Example: an item with valortotal 150.00 sends valortotal 150.00 and valorunitario
            // 150.00.
            ora.valorunitario = this.valortotal;
            ora.ordemservico = this.ordemservico.ToString();
            ora.ordemservicoobjetoservico = this.ordemservicoobjetoservico.ToString();
            return ora;
        }
        // Same field mapping as the create payload, for the edit call.
        public OrdemServicoItemAlterarAPI ParserToOrdemServicoItemAlterarAPI()
        {
            var ora = new OrdemServicoItemAlterarAPI();
            ora.ordemservicoitem = this.ordemservicoitem.ToString();
            ora.servicotecnico = this.servicotecnico.ToString();
            ora.ordemservico = this.ordemservico.ToString();
            ora.valortotal = this.valortotal;
            ora.valorunitario = this.valortotal;
            ora.ordemservico = this.ordemservico.ToString();
            ora.ordemservicoobjetoservico = this.ordemservicoobjetoservico.ToString();
            return ora;
        }
        // Delete payload with the item key only, as Guid.ToString text in the default hyphenated
        // form.
        public OrdemServicoItemExcluirAPI ParserToOrdemServicoItemExcluirAPI()
        {
            var ora = new OrdemServicoItemExcluirAPI();
            ora.ordemservicoitem = this.ordemservicoitem.ToString();
            return ora;
        }

    }
}
