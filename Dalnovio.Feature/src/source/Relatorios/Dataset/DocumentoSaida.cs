/*
 * An internal class that holds two empty private nested classes and has no members or behavior.
 */
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using Microsoft.Reporting.WinForms;
using System.Linq.Expressions;
using System.Windows.Forms;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.source.Relatorios.Dataset
{
    internal class DocumentoSaida
    {

        private class DocumentoSaidaDataTable
        {
        }

        private class EnviosDataTable
        {
        }
    }
}
