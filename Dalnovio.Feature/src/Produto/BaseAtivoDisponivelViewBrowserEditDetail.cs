/*
 * Detail grid of equipment ("Equipamentos Disponíveis") limited by a situacao constraint and
 * edited through BaseAtivoViewEdit. During Prepare it reads the UtilizaPaciente setting of the
 * locações application and shows or hides the Paciente column to match.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoDisponivelViewBrowserEditDetail : YodaViewBrowserEditDetail<BaseAtivoEntity>
    {
        public override string GetCaption()
        {
            return "Equipamentos Disponíveis";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new BaseAtivoViewEdit();
        }

        public override void RegisterConstraints(BaseAtivoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // Limits the list to equipment whose situacao is 4.
            base.PushConstraint("situacao",
                new YodaViewGetCurrentValue(() => { return 4; }));        
        }

        public override void Prepare()
        {
            base.Prepare();

            // bool.Parse accepts only "True" or "False", ignoring case and surrounding spaces; any
            // other stored text throws FormatException and Prepare stops before the column is
            // adjusted.
            bool utilizaPaciente =
                bool.Parse(
                    new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes)
                );

            LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);
        }
    }
}
