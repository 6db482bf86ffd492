/*
 * Read-only list of SaldoProdutoEntity balances, captioned Locados. Its constraint override only
 * calls the base and adds no filter.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class LocadosViewBrowserEditDetail: YodaViewBrowserReadOnly<SaldoProdutoEntity>
	{

		public override string GetCaption()
		{
			return "Locados";
		}

		public override void RegisterConstraints(SaldoProdutoEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
		}
	}
}
