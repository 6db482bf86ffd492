/*
 * Top-level list of category price tables. Each edit request opens a new
 * TabelaDePrecoCategoriaViewEdit, and beyond the caption and editor this browser adds nothing to
 * the base actions.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoCategoriaViewBrowser : YodaViewBrowserEdit<TabelaDePrecoCategoriaEntity>
    {       
        public override string GetCaption()
        {
            return "Tabela de Preço Categoria";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new TabelaDePrecoCategoriaViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
        }
    }
}
