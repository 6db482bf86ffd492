/*
 * Request model tagged for the crm routine api_DocumentTemplateExcluir, with a single string
 * property.
 */
using Dalnovio.API;

namespace Dalnovio.Feature
{
	[Dalnovio.API.API("crm", "api_DocumentTemplateExcluir")]
	public class DocumentTemplateExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String documenttemplate { get; set; }

		#endregion Propriedades
	}
}
