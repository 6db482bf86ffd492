/*
 * Request model tagged for the crm routine api_DocumentTemplateNovo. Compared with the Alterar
 * model it adds id_grupoempresarial, and all fields are strings.
 */
using Dalnovio.API;

namespace Dalnovio.Feature
{
	[Dalnovio.API.API("crm", "api_DocumentTemplateNovo")]
	public class DocumentTemplateNovoAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String documenttemplate { get; set; }
		public System.String codigo { get; set; }
		public System.String descricao { get; set; }
		public System.String id_grupoempresarial { get; set; }

		#endregion Propriedades
	}
}
