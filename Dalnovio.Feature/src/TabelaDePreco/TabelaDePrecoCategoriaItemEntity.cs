/*
 * Converts a category price item into create, change and delete commands by copying its fields
 * into new command objects. Create and change carry the same four values, and delete carries only
 * the key. None of them reads the session or the Categoria navigation.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    /// <summary>
    /// Rental price of one product category inside a category price list.
    /// </summary>
    [Table("tabelasdeprecoscategoriaitens", Schema = "crm"), 
    YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, Default = true)]
    public class TabelaDePrecoCategoriaItemEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_tabeladeprecocategoria { get; set; }
        // Also the foreign key behind the Categoria navigation below.
        public Guid id_categoriaproduto { get; set; }

        // Held as a double, unlike the decimal prices of the customer price list items.
        [YodaViewDisplay("Valor de Locação", DataType=YodaDataType.Numeric)]
        public double valor { get; set; }

        // Screens show the category's descricao in place of the raw id.
        [ForeignKey("id_categoriaproduto")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        [YodaViewForeignKeyRetrive("categoriadeproduto")]
        public virtual CategoriaProdutoEntity Categoria { get; set; }

        public TabelaDePrecoCategoriaItemNovoAPI ParserToTabelaDePrecoCategoriaItemNovoAPI()
        {
            var result = new TabelaDePrecoCategoriaItemNovoAPI();
            // The id is copied, not generated, so it has to be set before the create command is
            // built.
            result.id = this.id;
            result.id_tabeladeprecocategoria = this.id_tabeladeprecocategoria;
            result.id_categoriaproduto = this.id_categoriaproduto;
            // The value is copied as it stands, with no rounding or range check.
            result.valor = this.valor;

            return result;
        }

        public TabelaDePrecoCategoriaItemAlterarAPI ParserToTabelaDePrecoCategoriaItemAlterarAPI()
        {
            var result = new TabelaDePrecoCategoriaItemAlterarAPI();
            result.id = this.id;
            result.id_tabeladeprecocategoria = this.id_tabeladeprecocategoria;
            result.id_categoriaproduto = this.id_categoriaproduto;
            result.valor = this.valor;

            return result;
        }

        // Deleting needs only the key.
        public TabelaDePrecoCategoriaItemExcluirAPI ParserToTabelaDePrecoCategoriaItemExcluirAPI()
        {
            var result = new TabelaDePrecoCategoriaItemExcluirAPI();
            result.id = this.id;

            return result;
        }
    }
}
