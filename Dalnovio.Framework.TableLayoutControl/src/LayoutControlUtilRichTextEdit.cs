using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de rich text edit para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilRichTextEdit
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de rich text edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public RichTextEdit Create(bool a_enabled = true)
        {
            // Uses the same font and enabled rule as the other factories, so mixed editors on one
            // screen match.
            RichTextEdit Column = new RichTextEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Enabled = a_enabled;
            return Column;
        }


        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de rich text edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public RichEditControl CreateControl(bool a_enabled = true)
        {
            // Full rich edit control rather than the single editor, built with the same font and
            // enabled rule.
            RichEditControl Column = new RichEditControl();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Enabled = a_enabled;
            return Column;
        }

        /// <summary>
        /// Seta o nulltext no rich text editor
        /// </summary>
        /// <param name="a_item"></param>
        /// <returns></returns>
        public void ConfigureEditNullText(RichTextEdit a_item, string a_text)
        {
            a_item.Properties.NullText = a_text;
        }

        /// <summary>
        /// Só aceita número no text edit
        /// </summary>
        /// <param name="a_item">Item de id text edit</param>
        public void OnlyNumber(RichTextEdit a_item)
        {
            // Para aceitar somente valores númericos (NUMÉRICO)
            a_item.KeyPress += (object sender, KeyPressEventArgs e) =>
             {
                 // Digits, '.' and control keys such as Backspace pass; any other key is
                 // swallowed. Only typed keys are checked, and more than one '.' is accepted.
                 if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                 {
                     e.Handled = true;
                 }
             };
        }
        #endregion

    }
}
