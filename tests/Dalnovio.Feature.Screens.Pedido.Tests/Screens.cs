// Edit views opened as their browsers open them (YodaLayoutViewDesigner.ConfigureLayoutViewEdit,
// modal), driven while they are shown: the test acts once on the view's window, message boxes
// that follow are closed and kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using TestSupport;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public static class Screens
    {
        /// <summary>Shows the edit view on the entity; act runs once on its window when the view is
        /// ready, and until holds on it (then the window is closed). Returns the message boxes seen;
        /// with yes, a question is answered yes instead of closed.</summary>
        public static List<string> Edit(IYodaViewEdit view, YodaEntity entity, Action<Form, YodaLayoutViewBaseEdit> act, bool yes = false, Func<Form, bool> until = null)
        {
            Pedido.Login();
            var layout = YodaLayoutViewDesigner.ConfigureLayoutViewEdit(view, YodaViewLayoutMode.Web, entity);
            bool done = false;
            int ticks = 0;
            Exception error = null;
            var seen = Dialogs.Run(() => layout.ShowModal(), form =>
            {
                if (form != layout.MainForm && yes) { form.DialogResult = DialogResult.Yes; return false; }
                if (form != layout.MainForm) return true;
                var edit = (YodaLayoutViewBaseEdit)view.GetLayoutView();
                // The view is ready once it showed its current record (the save button with it).
                if (done || ((!edit.sb_save.Visible || (until != null && !until(form))) && ++ticks < 100)) return false;
                done = true;
                Later(form, () =>
                {
                    // What act throws is thrown once the window is closed.
                    try { Pedido.Pump(700); act(form, edit); Pedido.Pump(500); }
                    catch (Exception e) { error = e; }
                    if (!form.IsDisposed) form.Close();
                });
                return false;
            });
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return seen;
        }

        /// <summary>The messages the edit view's validator gives for the entity (the view built as its
        /// browser builds it).</summary>
        public static List<string> Refused(IYodaViewEdit view, YodaEntity entity, YodaViewAutoSaveRule rule = YodaViewAutoSaveRule.Insert)
        {
            Pedido.Login();
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(view, YodaViewLayoutMode.Web, entity);
            var validator = view.GetType().GetMethod("GetValidator").Invoke(view, new object[] { rule });
            var result = (YodaValidatorResult)validator.GetType().GetMethod("Validate").Invoke(validator, new object[] { entity, false });
            return result.Errors.Select(e => e.Message).ToList();
        }

        /// <summary>Clicks the view's save button and waits for the save to end.</summary>
        public static void Save(YodaLayoutViewBaseEdit view)
        {
            view.sb_save.PerformClick();
            Pedido.Pump(1500);
            LastStatus = view.lc_status.Text;
        }

        /// <summary>The status line of the last view saved.</summary>
        public static string LastStatus;

        /// <summary>Runs the action from the window's message loop, after the dialog watcher's tick (a
        /// message box it opens is then closed by the watcher).</summary>
        public static void Later(Control control, Action action) => control.BeginInvoke(action);

        public static int Modals() => Application.OpenForms.Cast<Form>().Count(f => f.Modal && f.Visible);

        public static IEnumerable<T> Of<T>(Control form) where T : Control => Pedido.All(form).OfType<T>();
    }
}
