using Dalnovio.API;
using Dalnovio.DataAccess;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.SDK.LocacoesOS.Core.Domain.Modulos.Usuarios;
using Dalnovio.SDK.LocacoesOS.Core.Domain.Modulos.Contratos;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.Yoda.Utils;
using Dalnovio.Feature.Estoque;
using Dalnovio.Feature.Manutencao;
using Dalnovio.Feature.Locacoes;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// No methods of its own; everything comes from the base controller.
    /// </summary>
    class NaturezasItensModelosContratosController : YodaController<NaturezasItensModelosContratosEntity>
    {
    }
}
