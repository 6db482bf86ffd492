using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.Yoda.Reports;
using Dalnovio.Framework.Yoda.Reports.Definition;
using Microsoft.Reporting.WinForms;
using System.Linq.Expressions;
using System.Windows.Forms;
using Dalnovio.Financeiro.CntReceber.view;
using Dalnovio.Common.Utils;
using Dalnovio.Data;
using Dalnovio.Framework.Yoda.Reports.Datasets.Builder;

namespace Dalnovio.Feature.source.Relatorios.Dataset
{
    /// <summary>
    /// Report dataset holder whose nested tables have no members.
    /// </summary>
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
