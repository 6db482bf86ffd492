/*
 * Provides a read-only browse screen over electronic invoice log entries, supplying only its
 * caption; ordering comes from the entity's default date sort.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.NotaEletronica
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modifcação irá ser sobreposta
    // -------------------------------------------------------------------

    public class Log_NotaEletronicaViewBrowser : YodaViewBrowserReadOnly<Log_NotaEletronicaEntity>
    {
        public override string GetCaption()
        {
            return "Log das Operações com Docfis";
        }
    }
}
