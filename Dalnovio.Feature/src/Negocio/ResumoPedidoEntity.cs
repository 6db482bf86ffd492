/*
 * Read model of processed orders from the view crm.vw_resumo_pedido_processado. Each row gives the
 * generated document, its number, situation, line type and actions for a business record, listed
 * by generated document ascending.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	[Table(name: "vw_resumo_pedido_processado", Schema = "crm")]
	[YodaViewOrderByAttribute("Por Documento", new string[] { "documentogerado" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ResumoPedidoEntity : YodaEntity
    {
		[Key]		
		public System.Guid id { get; set; }
		public string documentogerado { get; set; }
		public string numero { get; set; }
		public string situacao { get; set; }
		public Guid negocio { get; set; }
		public Guid? registro { get; set; }
		public TipoLinhaResumo tipo { get; set; }
		public string acoes { get; set; }


        public ResumoPedidoEntity()
        {
        }
	}
}
