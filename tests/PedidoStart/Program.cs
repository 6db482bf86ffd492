// Test start for the Pedido jobs that start the suite's other programs, which they look for beside
// the running program (Application.StartupPath): it logs in as the shell does (behind the licence
// check), runs one job as its screen does, closes the windows the job opens (printing "DIALOG: "
// and their texts) and prints "END".
//   PedidoStart.exe proposta <order id>      the order's "Imprimir proposta" and "Enviar email de Proposta"
//   PedidoStart.exe faturamento <category code> <folder>   Relatórios de Faturamento
//   PedidoStart.exe etiqueta <layout id>     the barcode label layout editor's "Layout" button
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using TestSupport;

namespace PedidoStart
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dalnovio.ini"), "[Conexao Default]\nProvider=PostgreSQL\nServidor=127.0.0.1\nDatabase=" + TestDatabase.Name + "\nPorta=5432\n");
            var ini = new DataBaseIniFileManager();
            ini.Init();
            if (CoreApplicationAuthenticationController.Validate("ADMIN", "admin", ini.GetModel(0), true) == null) return 1;
            var seen = args[0] == "proposta" ? Proposta(new Guid(args[1])) : args[0] == "etiqueta" ? Etiqueta(new Guid(args[1])) : Faturamento(args[1], args[2]);
            seen.ForEach(s => Console.WriteLine("DIALOG: " + s));
            Console.WriteLine("END");
            return 0;
        }

        /// <summary>The order's screen: its action menu's print and e-mail of the proposal.</summary>
        static System.Collections.Generic.List<string> Proposta(Guid documento)
        {
            var negocio = new NegocioController().RetriveByID(new NegocioEntity { documento = documento });
            var view = new NegocioViewEdit();
            var layout = YodaLayoutViewDesigner.ConfigureLayoutViewEdit(view, YodaViewLayoutMode.Web, negocio);
            var edit = (YodaLayoutViewBaseEdit)view.GetLayoutView();
            int passo = 0;
            return Dialogs.Run(() => layout.ShowModal(), form =>
            {
                if (form is FormEmail && passo == 2)
                {
                    passo++;
                    foreach (var campo in form.Controls.Cast<Control>().SelectMany(All).OfType<TextEdit>().Where(t => string.IsNullOrEmpty(t.Text)))
                        campo.EditValue = "Proposta de locação";
                    form.BeginInvoke((Action)form.Controls.Cast<Control>().SelectMany(All).OfType<SimpleButton>().First(b => b.Text == "Enviar").PerformClick);
                    return false;
                }
                if (form != layout.MainForm) return !(form is FormEmail);
                if (passo < 2 && edit.sb_save.Visible && Application.OpenForms.Cast<Form>().Count(f => f.Modal && f.Visible) == 1)
                    form.BeginInvoke((Action)(() => Item(edit, passo++ == 0 ? "Imprimir proposta" : "Enviar email de Proposta").PerformClick()));
                else if (passo == 3 && Application.OpenForms.Cast<Form>().Count(f => f.Modal && f.Visible) == 1)
                    form.Close();
                return false;
            });
        }

        /// <summary>The Relatórios de Faturamento route: the report's form, confirmed for a category.</summary>
        static System.Collections.Generic.List<string> Faturamento(string categoria, string pasta)
        {
            bool confirmou = false;
            return Dialogs.Run(() =>
            {
                var report = new Report_Faturamento();
                if (report.GeradoComSucesso) MiscelaniaExtensionForm.CallForm<Report_Faturamento>(false);
            }, form =>
            {
                if (!(form is Report_Faturamento)) return true;
                if (confirmou) return false;
                confirmou = true;
                var campos = form.Controls.Cast<Control>().SelectMany(All).ToList();
                campos.OfType<SpinEdit>().First().EditValue = (decimal)DateTime.Today.Year;
                campos.OfType<ButtonEdit>().First(b => b.GetType() == typeof(ButtonEdit)).EditValue = pasta;
                campos.OfType<SearchLookUpEdit>().First(l => l.Name == "categoriaareanegocio").EditValue = categoria;
                form.BeginInvoke((Action)campos.OfType<SimpleButton>().First(b => b.Text == "Confirmar").PerformClick);
                return false;
            });
        }

        /// <summary>The barcode label layout editor on a layout: its "Layout" button, then the editor closed.</summary>
        static System.Collections.Generic.List<string> Etiqueta(Guid etiquetalayout)
        {
            var view = new LayoutEtiquetaCodigoBarraViewEdit();
            var layout = YodaLayoutViewDesigner.ConfigureLayoutViewEdit(view, YodaViewLayoutMode.Web, new LayoutEtiquetaController().RetriveByID(new LayoutEtiquetaEntity { etiquetalayout = etiquetalayout }));
            var edit = (YodaLayoutViewBaseEdit)view.GetLayoutView();
            bool clicou = false;
            return Dialogs.Run(() => layout.ShowModal(), form =>
            {
                if (form != layout.MainForm) return true;
                if (!clicou && edit.sb_save.Visible)
                {
                    clicou = true;
                    form.BeginInvoke((Action)(() => { form.Controls.Cast<Control>().SelectMany(All).OfType<SimpleButton>().First(b => b.Text == "Layout").PerformClick(); form.Close(); }));
                }
                return false;
            });
        }

        static DevExpress.XtraBars.BarItem Item(YodaLayoutViewBaseEdit edit, string caption) =>
            edit.pm_action.ItemLinks.Select(l => l.Item).First(i => i.Caption == caption);

        static System.Collections.Generic.IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
    }
}
