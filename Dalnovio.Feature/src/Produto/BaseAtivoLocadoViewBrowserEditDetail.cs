/*
 * Read-only list of BaseAtivoEntity records limited to situacao 5, which its comment marks as
 * Locado. Prepare reads the UtilizaPaciente setting and shows or hides the Paciente column to
 * match.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Produto
{
	public class BaseAtivoLocadoViewBrowserEditDetail: YodaViewBrowserReadOnly<BaseAtivoEntity>
	{

		public override string GetCaption()
		{
			return "Equipamentos Locados";
		}

		public override void RegisterConstraints(BaseAtivoEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
			base.PushConstraint("situacao", () =>
			{
				return 5;// Locado
			}, true);
		}

		public override void Prepare()
		{
			base.Prepare();
			// Boolean.Parse accepts only true or false text in any case, so any other stored value
			// throws here.
			var utilizaPaciente = Boolean.Parse(new ConfiguracoesController().getConfiguration(Configuracoes.LocacoesConfig.UtilizaPaciente, "False", Configuracoes.Aplicacoes.dalvanixLocacoes));
			base.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);
		}
	}
}
