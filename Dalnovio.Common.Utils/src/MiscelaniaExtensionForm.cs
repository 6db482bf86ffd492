using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Common.Utils
{
	public static class MiscelaniaExtensionForm
	{
		private const double SCREEN_SIZE_FACTOR = 0.85;

		public static int Width_Large
		{
			get
			{
				Rectangle _workingArea = Screen.PrimaryScreen.WorkingArea;
				// Uses 85% of the primary screen's working area, up to 1400 px. For example, a
				// width of 1920 gives 1400 and 1366 gives 1161.
				return (int)Math.Min(1400, _workingArea.Width * SCREEN_SIZE_FACTOR);
			}
		}

		public static int Height_Large
		{
			get
			{
				Rectangle _workingArea = Screen.PrimaryScreen.WorkingArea;
				return (int)Math.Min(900, _workingArea.Height * SCREEN_SIZE_FACTOR);
			}
		}

		/// <summary>
		/// A constructor that throws is shown as an alert instead of being passed up to the caller.
		/// </summary>
		public static void CallForm<T>(bool a_maximizeBox = false) where T : Form, new()
		{
			T _form;
			try
			{
				_form = (T)Activator.CreateInstance(typeof(T));
			}
			catch (Exception e)
			{
				GUI.AlertMessage(e.Message);
				return;
			}

			// a_maximizeBox goes into the a_maximizeBox position, so it shows the maximize button
			// rather than maximizing the window.
			CallForm<T>(_form, a_maximizeBox: a_maximizeBox);
		}

		/// <summary>
		/// Chama uma Form do tipo T
		/// </summary>
		/// <typeparam name="T">Tipo da Form</typeparam>
		/// <param name="form">Instância da Form sendo chamada</param>
		/// <param name="a_maximizeBox_state">Se o WindowState da Form será maximizado</param>
		/// <param name="a_maximizeBox">Se a Form possui/mosta o botão maximizar</param>
		/// <param name="a_isModal">Se a Form será chamada de forma modal.</param>
		/// <param name="allowMoreInstances">Se falso, uma Form do tipo T já aberta é trazida à frente.</param>
		public static void CallForm<T>(this T form, bool a_maximizeBox_state = false, bool a_maximizeBox = false, bool a_isModal = true, bool allowMoreInstances = false) where T : Form
		{
			var _open = allowMoreInstances ? null : Application.OpenForms.OfType<T>().FirstOrDefault(f => f != form);
			if (_open != null)
			{
				_open.Activate();
				return;
			}
			form.StartPosition = FormStartPosition.CenterScreen;
			form.MaximizeBox = a_maximizeBox;
			form.MinimizeBox = false;
			// A fixed border stops resizing; the window opens as modal by default.
			form.FormBorderStyle = FormBorderStyle.FixedSingle;
			form.ShowIcon = false;

			if (a_maximizeBox_state)
			{
				form.WindowState = FormWindowState.Maximized;
			}

			try
			{
				if (a_isModal)
				{
					form.ShowDialog();
				}
				else
				{
					form.Show();
				}
			}
			catch (Exception e)
			{
				GUI.AlertMessage(e.Message);
			}
		}

		public static void ShowForm<T>(T form) where T : Form
		{
			try
			{
				form.Show();
			}
			catch (Exception e)
			{
				GUI.AlertMessage(e.Message);
			}
		}

		public static void ShowDialog<T>(T form) where T : Form
		{
			try
			{
				form.ShowDialog();
			}
			catch (Exception e)
			{
				GUI.AlertMessage(e.Message);
			}
		}

		/// <summary>
		/// Executa uma ação sobre cada item da lista e, em seguida, as ações extras, exibindo um progress bar até que terminem
		/// </summary>
		/// <param name="title">Título da janela de progresso</param>
		/// <param name="actionDescription">Descrição da ação que será executada no progresso</param>
		/// <param name="list">Lista de dados que será utilizada pelo progresso</param>
		/// <param name="action">Operação aplicada em forma de delegate sobre cada item da lista</param>
		/// <param name="extraActionsDescriptions">Descrições das ações extras</param>
		/// <param name="extraActions">Ações extras executadas após a lista</param>
		public static void ProcessWithProgressBar<T>(string title, string actionDescription, List<T> list, Action<T> action, List<string> extraActionsDescriptions, List<Action> extraActions)
		{
			// Runs inside a modal dialog, so the call returns only after all the work is done and
			// the window has closed.
			CallForm(new ProgBar<T>(title, actionDescription, list, action, extraActionsDescriptions, extraActions));
		}

		public static void ProcessWithProgressBar<T>(string title, string actionDescription, List<T> list, Action<T> action)
		{
			ProcessWithProgressBar(title, actionDescription, list, action, null, null);
		}

		public static void ProcessWithProgressBar(string title, List<string> actionsDescriptions, List<Action> actions)
		{
			// With a null list and action, only the extra actions run and are counted.
			ProcessWithProgressBar<int>(title, "", null, null, actionsDescriptions, actions);
		}

		/// <summary>
		/// Monta Progress Bar conveniente
		/// </summary>
		private class ProgBar<T> : Form
		{
			private Label lbl { get; set; }
			private ProgressBarControl bar { get; set; }


			public ProgBar(string title, string description, List<T> list, Action<T> action, List<string> extraActionsDescriptions, List<Action> extraActions)
			{
				var willActOnList = action != null && list != null;

				this.Name = "IteratorProgressBar";
				this.Text = title;
				this.ShowIcon = false;

				lbl = new Label();
				lbl.Name = "Description";
				lbl.Text = "Processando...";
				lbl.Location = new Point(16, 16);
				lbl.TextAlign = ContentAlignment.MiddleCenter;

				bar = new ProgressBarControl();
				bar.Properties.Minimum = 0;
				// The maximum is the number of steps that will actually run, so the bar reaches
				// exactly 100%.
				bar.Properties.Maximum = ((willActOnList ? list.Count : 0) + (extraActions != null ? extraActions.Count : 0));
				bar.Properties.Step = 1;
				bar.Properties.PercentView = true;
				bar.Location = new Point(16, 48);
				bar.Name = "Bar";

				this.Controls.Add(lbl);
				this.Controls.Add(bar);

				// The work starts in Shown so the window is visible first. It runs on the UI
				// thread, so the window does not respond until the work finishes; EndWaitCursor and
				// Close run even if an exception is thrown.
				this.Shown += new EventHandler((sender, e) =>
				{
					lbl.Size = new Size(this.Width - 48, 16);
					bar.Size = new Size(this.Width - 48, 16);
					this.MaximumSize = new Size(this.Width, 128);

					GUI.InitWaitCursor();

					try
					{
					if (willActOnList)
					{
						lbl.Text = description;
						list.ForEach(element =>
						{
							action(element);
							UpdateProgressBar();
						});
					}

					if (extraActions != null)
					{
						var i = 0;
						// A description list shorter than the action list falls back to
						// "Processando...".
						var _actionHasDescription = new Func<int, bool>(n => extraActionsDescriptions != null && extraActionsDescriptions.Count > n);

						extraActions.ForEach(extraAction =>
						{
							lbl.Text = _actionHasDescription(i) ? extraActionsDescriptions[i] : "Processando...";
							extraAction();
							UpdateProgressBar();
							i++;
						});
					}

					}
					finally
					{
						GUI.EndWaitCursor();
						this.Close();
					}
				});
			} // End of ProgBar<T>.ProgBar()

			private void UpdateProgressBar()
			{
				bar.PerformStep();
				// Update forces a repaint, because the UI thread stays busy between steps.
				bar.Update();
			}
		} // End of MiscelaniaExtensionForm.ProgBar<T>
	} // End of MiscelaniaExtensionForm
}
