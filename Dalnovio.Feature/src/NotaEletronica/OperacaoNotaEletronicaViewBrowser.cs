/*
 * Provides a read-only browse screen over stock operations, supplying only its caption; ordering
 * and filtering come from the entity's attributes.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.NotaEletronica
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modifcação irá ser sobreposta
    // -------------------------------------------------------------------

    public class OperacaoNotaEletronicaViewBrowser : YodaViewBrowserReadOnly<OperacaoNotaEletronicaEntity>
    {
        public override string GetCaption()
        {
            return "Operações";
        }
    }
}
