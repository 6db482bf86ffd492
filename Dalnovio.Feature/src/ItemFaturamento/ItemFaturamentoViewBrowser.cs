/*
 * Provides a read-only browse screen over billing items and supplies only its caption; listing,
 * ordering and filtering come from the entity's attributes through the generic base.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ItemFaturamento
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modificação irá ser sobreposta
    // -------------------------------------------------------------------
    public class ItemFaturamentoViewBrowser : YodaViewBrowserReadOnly<ItemFaturamentoEntity>
    {
        public override string GetCaption()
        {
            return "Item de Faturamento";
        }
    }
}
