using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	/// <summary>
	/// Read-only list of equipment restricted to the in-transport situation.
	/// </summary>
	public class BaseAtivoTransporteViewBrowserEditDetail: YodaViewBrowserReadOnly<BaseAtivoEntity>
	{

		public override string GetCaption()
		{
			return "Equipamentos em Transporte";
		}

		public override void RegisterConstraints(BaseAtivoEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
			base.PushConstraint("situacao", () =>
			{
				// Value 10 is the situation code the inline comment names as Transporte.
				return 10;// Transporte
			}, true);
		}
	}
}
