/*
 * Declares no members; this internal controller relies entirely on
 * YodaController<NaturezasItensModelosContratosEntity> for its behaviour.
 */
using Dalnovio.API;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    class NaturezasItensModelosContratosController : YodaController<NaturezasItensModelosContratosEntity>
    {
    }
}
