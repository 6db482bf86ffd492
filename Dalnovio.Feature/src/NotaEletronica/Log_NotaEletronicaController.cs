/*
 * Provides the generic framework data access for electronic invoice log entries, adding nothing.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.NotaEletronica
{
    public class Log_NotaEletronicaController : YodaController<Log_NotaEletronicaEntity>
    {
    }
}
