/*
 * Maps attachment rows read from ns.vw_anexoscontrato onto properties, shows three text columns
 * under display labels, sorts by arquivo descending by default, and uses anexomodulo as the key.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
	/// <summary>
	/// The only declared ordering is on the arquivo column, descending, and it is marked as the
	/// default.
	/// </summary>
	[YodaViewOrderBy("Por Tipo", new string[] { "arquivo" }, YodaViewOrderByDirection.Desc, Default = true)]
	[Table("vw_anexoscontrato", Schema="ns")]
	public class AnexoContratoEntity : YodaEntity
	{
       [YodaViewDisplay("Arquivo")]
       	public string arquivo { get; set; }
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
        public int tipo { get; set; }
        public Guid id_modulodoanexo { get; set; }
        public Guid documentoged { get; set; }
        // Holds the row's raw bytes.
        public byte[] documento { get; set; }
       	[YodaViewDisplay("Tipo Anexo")]
       	public string tipo_anexo { get; set; }
		[Key]
		public System.Guid anexomodulo { get; set; }
				
	}
}
