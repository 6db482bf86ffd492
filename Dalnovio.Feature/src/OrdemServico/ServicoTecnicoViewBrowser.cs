/*
 * Lists ServicoTecnicoEntity records and opens a new ServicoTecnicoViewEdit for every edit,
 * whatever entity is passed. The list is narrowed by an id_grupoempresarial condition added after
 * the base conditions.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class ServicoTecnicoViewBrowser : YodaViewBrowserEdit<ServicoTecnicoEntity>
    {
        public override string GetCaption()
        {
            return "Serviço Técnico";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ServicoTecnicoViewEdit();
        }

        public override void RegisterConditions(ServicoTecnicoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            base.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<ServicoTecnicoEntity>("id_grupoempresarial"));
        }
    }
}
