/*
 * Wraps MessageBox in helpers with fixed Portuguese titles and icons, builds a simple text-input
 * dialog in code, and switches the mouse cursor between wait and default. Every dialog is shown
 * modally, and only QuestionMessage and InputDialog return what the user chose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Common.Utils
{
	public class GUI
	{
		private static DialogResult CustomMessage(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icons)
		{
			return MessageBox.Show(message, title, buttons, icons);
		}

		public static void InfoMessage(String message)
		{
			CustomMessage(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ErrorMessage(String message)
		{
			CustomMessage(message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void AlertMessage(String message)
		{
			CustomMessage(message, "Alerta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static Boolean QuestionMessage(String message)
		{
			// Only a Yes answer gives true; No gives false.
			return CustomMessage(message, "Pergunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// Adds the four controls, makes Enter press the accept button and Escape the cancel
		/// button, then shows the form modally; cancelling returns String.Empty, the same as
		/// accepting an empty box.
		/// </summary>
		private static String GetInput(Form inputBox, Label label, TextBox textBox, Button acceptBtn, Button cancelBtn)
		{
			new List<Control>() { label, textBox, acceptBtn, cancelBtn }.ForEach(ctrl => inputBox.Controls.Add(ctrl));
			inputBox.AcceptButton = acceptBtn;
			inputBox.CancelButton = cancelBtn;
			if (inputBox.ShowDialog() != DialogResult.OK)
			{
				return String.Empty;
			}
			return textBox.Text;
		}

		/// <summary>
		/// Positions follow from width and height: with the defaults 300 by 200, the text box spans
		/// 280 pixels at y 25, OK sits at (140, 170) and Cancel at (220, 170).
		/// </summary>
		public static String InputDialog(String prompt, String title = "", int width = 300, int height = 200, Form parent = null)
		{
			var inputBox = new Form()
			{
				FormBorderStyle = FormBorderStyle.FixedDialog,
				ClientSize = new System.Drawing.Size(width, height),
				Text = title,
				MinimizeBox = false,
				MaximizeBox = false,
				StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
				Font = new Font("Arial", 12),
				Owner = parent //Permite que a tela seja aberta na janela onde o botão de input foi clicado
			}; //Cria tela input

			//Desenha uma label para mostrar o texto do prompt
			var label = new Label() { Text = prompt, Location = new Point(5, 5), Width = width - 20 };

			//Cria uma caixa de texto
			var textBox = new TextBox() { Size = new Size(width - 20, 25), Location = new Point(5, 25) };

			//Cria o botão "OK"
			var okButton = new Button()
			{
				DialogResult = DialogResult.OK,
				Name = "okButton",
				Size = new Size(75, 25),
				Text = "&OK",
				Location = new Point(width - 160, height - 30)
			};

			//Cria o botão "Cancelar"
			var cancelButton = new Button()
			{
				DialogResult = DialogResult.Cancel,
				Name = "cancelButton",
				Size = new Size(75, 25),
				Text = "&Cancel",
				Location = new Point(width - 80, height - 30)
			};

			return GetInput(inputBox, label, textBox, okButton, cancelButton);
		}

		public static void InitWaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public static void EndWaitCursor()
		{
			// Restores Default rather than whatever cursor was set before InitWaitCursor.
			Cursor.Current = Cursors.Default;
		}
	}
}
