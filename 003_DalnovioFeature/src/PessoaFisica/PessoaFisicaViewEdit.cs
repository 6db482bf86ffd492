using System.Windows.Forms;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.PessoaFisica
{
}
