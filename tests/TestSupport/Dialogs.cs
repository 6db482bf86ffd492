// Test support: runs code that opens modal windows (message boxes, dialogs) and closes each one
// as it appears, keeping the captions and texts it saw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TestSupport
{
    public static class Dialogs
    {
        public static List<string> Run(Action action, Func<Form, bool> close = null)
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    seen.Add(form.Text + ": " + TextOf(form));
                    if (close == null || close(form)) form.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>The texts a window shows: its controls' texts, or Mono's message box text.</summary>
        public static string TextOf(Form form)
        {
            var field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return field.GetValue(form) as string;
            return string.Join(" | ", All(form).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
        }

        private static IEnumerable<Control> All(Control root) =>
            root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
