/*
 * Request model tagged for the crm routine api_DocumentTemplateAlterar. All three properties are
 * strings.
 */
using Dalnovio.API;

namespace Dalnovio.Feature
{
	[Dalnovio.API.API("crm", "api_DocumentTemplateAlterar")]
	public class DocumentTemplateAlterarAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String documenttemplate { get; set; }
		public System.String codigo { get; set; }
		public System.String descricao { get; set; }

		#endregion Propriedades
	}
}
