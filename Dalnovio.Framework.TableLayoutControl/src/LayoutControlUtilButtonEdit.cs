using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de button edit para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilButtonEdit
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de button edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ButtonEdit Create(int a_width = 0, bool a_enabled = true)
        {
            // Every button edit starts with the shared edit font and the given enabled state.
            ButtonEdit Column = new ButtonEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Enabled = a_enabled;

            // Width is set only for a positive a_width. Zero or a negative value keeps the
            // control's default width.
            if (a_width > 0)
            {
                Column.Width = a_width;
            }

            return Column;
        }

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de button edit do tipo pesquisa
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ButtonEdit CreateSearch(bool a_filterButton = true)
        {
            // Search fields are 300 wide. The prompt shows whenever the value is empty, even while
            // the field has focus.
            ButtonEdit Column = Create(300);
            Column.Properties.NullText          = "Buscar...";
            Column.Properties.NullValuePrompt   = "Buscar...";
            Column.Properties.NullValuePromptShowForEmptyValue = true;
            Column.Properties.ShowNullValuePromptWhenFocused   = true;

            // The default button moves to the left and is disabled, so it shows the search glyph
            // and never raises a click.
            Column.Properties.Buttons[0].IsLeft = true;
            Column.Properties.Buttons[0].Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find();
            Column.Properties.Buttons[0].Enabled = false;
            Column.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            // When a_filterButton is true, a clickable filter button is added after the glyph, at
            // index 1 of Buttons.
            if (a_filterButton)
            {
                EditorButton Button = new EditorButton();
                Button.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Filter();
                Button.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Plus;

                Column.Properties.Buttons.Add(Button);
            }
   
            return Column;
        }

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de button edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ButtonEdit CreateSaveDialogFile(string extension = "*")
        {
            // The file picker shows the same "Selecione a pasta..." prompt as the folder picker.
            ButtonEdit Item = Create(300);
            Item.Properties.NullText = "Selecione a pasta...";
            Item.Properties.NullValuePrompt = "Selecione a pasta...";
            Item.Properties.NullValuePromptShowForEmptyValue = true;
            Item.Properties.ShowNullValuePromptWhenFocused = true;

            Item.Properties.Buttons[0].IsLeft = false;
            Item.Properties.Buttons[0].Enabled = true;
            Item.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;

            // A new dialog opens on each click of the ellipsis. Cancelling leaves EditValue
            // unchanged.
            Item.Properties.Buttons[0].Click += (object sender, EventArgs e) =>
            {
                using (OpenFileDialog file = new OpenFileDialog())
                {
                    // extension is given without the dot. For example, "txt" gives the pattern
                    // "*.txt", and the default "*" gives "*.*".
                    file.Filter = "Cursor Files|*." + extension;
                    file.Title = "Selecione o arquivo";
                    if (file.ShowDialog() == DialogResult.OK)
                    {
                        file.OpenFile().Dispose();
                        // EditValue receives the full path of the chosen file.
                        Item.EditValue = file.FileName;
                    }
                }
            };

            return Item;

        }

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de button edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ButtonEdit CreateSaveDialogFolder(string extension = "*")
        {
            ButtonEdit Item = Create(300);
            Item.Properties.NullText = "Selecione a pasta...";
            Item.Properties.NullValuePrompt = "Selecione a pasta...";
            Item.Properties.NullValuePromptShowForEmptyValue = true;
            Item.Properties.ShowNullValuePromptWhenFocused = true;

            Item.Properties.Buttons[0].IsLeft = false;
            Item.Properties.Buttons[0].Enabled = true;
            Item.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;

            // Only a folder is chosen here, and EditValue receives its full path.
            Item.Properties.Buttons[0].Click += (object sender, EventArgs e) =>
            {
                FolderBrowserDialog file = new FolderBrowserDialog();
                file.Description = "Selecione o arquivo";
                if (file.ShowDialog() == DialogResult.OK)
                {
                    Item.EditValue = file.SelectedPath;
                }
            };

            return Item;

        }


        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de button edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ButtonEdit CreateSaveDialogFile2(string extension = "*", string textreport = "")
        {
            // The save-as picker suggests the name "Listagem de " plus textreport. For example,
            // textreport "Clientes" gives "Listagem de Clientes".
            ButtonEdit Item = Create(300);
            Item.Properties.NullText = "Salvar como...";
            Item.Properties.NullValuePrompt = "Salvar como...";
            Item.Properties.NullValuePromptShowForEmptyValue = true;
            Item.Properties.ShowNullValuePromptWhenFocused = true;

            Item.Properties.Buttons[0].IsLeft = false;
            Item.Properties.Buttons[0].Enabled = true;
            Item.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;

            Item.Properties.Buttons[0].Click += (object sender, EventArgs e) =>
            {
                SaveFileDialog file = new SaveFileDialog();
                file.Filter = "Planilha|*." + extension;
                file.Title = "Selecione o arquivo";
                // DefaultExt adds the extension when the user types a name without one.
                file.DefaultExt = extension;
                file.FileName = "Listagem de " + textreport;
                if (file.ShowDialog() == DialogResult.OK)
                {
                    Item.EditValue = file.FileName;
                }
            };

            return Item;

        }

        #endregion

    }
}
