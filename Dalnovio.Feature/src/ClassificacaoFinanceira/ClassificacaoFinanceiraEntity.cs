/*
 * Maps a financial classification of financas.classificacoesfinanceiras, ordered by code, with
 * code and description shown and filterable. Rows nest into a tree through paiid.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.ClassificacaoFinanceira
{
	[Table("classificacoesfinanceiras", Schema = "financas")]
	[YodaViewOrderByAttribute("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
	public class ClassificacaoFinanceiraEntity : YodaEntity
	{
		[Key()]
		public Guid classificacaofinanceira { get; set; }

		[YodaViewDisplay("Código", DataType = YodaDataType.Text)]
		[YodaViewFiltered("")]
		public string codigo { get; set; }

		[YodaViewDisplay("Descrição")]
		[YodaViewFiltered("")]
		public string descricao { get; set; }

		// A non-nullable Guid, so every row carries a parent value, which the tree matches against
		// classificacaofinanceira.
		[YodaViewTreeParent("classificacaofinanceira")]
		public Guid paiid { get; set; }

		public Guid grupoempresarial { get; set; }
	}
}
