/*
 * Maps rows of ns.anexosmodulos, with the same display labels and default descending sort on
 * arquivo as the attachment view entity. It adds an integer modulodoanexo and carries no byte
 * content.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
	[YodaViewOrderBy("Por Tipo", new string[] { "arquivo" }, YodaViewOrderByDirection.Desc, Default = true)]
	[Table("anexosmodulos", Schema="ns")]
	public class AnexosModulosEntity : YodaEntity
	{
       [YodaViewDisplay("Arquivo")]
       	public string arquivo { get; set; }
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
        // The int modulodoanexo and the Guid id_modulodoanexo are separate mapped columns of
        // different types.
        public int modulodoanexo { get; set; }
        public int tipo { get; set; }
        public Guid id_modulodoanexo { get; set; }
        public Guid documentoged { get; set; }

		[Key]
		public System.Guid anexomodulo { get; set; }
				
	}
}
