/*
 * Editable list of TipoServicoEntity records. It sets its caption and opens a new
 * TipoServicoViewEdit for every edit, whatever entity is passed.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class TipoServicoViewBrowser : YodaViewBrowserEdit<TipoServicoEntity>
    {
        public override string GetCaption()
        {
            return "Tipo de Serviço";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new TipoServicoViewEdit();
        }
    }
}
