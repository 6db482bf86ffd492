/*
 * Maps asset categories to the tiposobjetosservicos table in the servicos schema, listed by codigo
 * by default. The categories form a tree through the nullable tipoobjetoservico_pai column.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("tiposobjetosservicos", Schema="servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public partial class CategoriaAtivoEntity: YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        [Key]
        public Guid tipoobjetoservico { get; set; }

        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }
        public bool bloqueado { get; set; }
        public IntegradoComContabil integradocomcontabil { get; set; }
        public TipoCategoriaAtivo tipo { get; set; }
        public Boolean usamodelo { get; set; }
        public Boolean usagarantia { get; set; }
        public Boolean usanumeroserie { get; set; }
        // categoriadeproduto is stored, but none of the request conversions send it.
        public Guid? categoriadeproduto { get; set; }

        // A null parent marks a root category. The join to TipoObjetoServico_Pai is a left join,
        // so roots are still listed, and the parent's codigo is shown when there is a parent.
        [YodaViewTreeParent("categoriaservico")]
        public Guid? tipoobjetoservico_pai { get; set; }

        [ForeignKey("tipoobjetoservico_pai")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Pai", "codigo")]
        public virtual CategoriaAtivoEntity TipoObjetoServico_Pai { get; set; }
    }
}
