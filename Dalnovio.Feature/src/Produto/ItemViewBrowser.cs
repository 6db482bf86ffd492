/*
 * Read-only list of ItemEntity records, captioned Item.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class ItemViewBrowser : YodaViewBrowserReadOnly<ItemEntity>
	{
		public override string GetCaption()
		{
			return "Item";
		}
	}
}
