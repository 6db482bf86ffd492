using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de text edit para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilTextEdit
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de text edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public TextEdit Create(bool a_enabled = true, bool readOnly = false)
        {
            TextEdit Column = new TextEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Enabled = a_enabled;
            Column.Properties.ReadOnly = readOnly;
            return Column;
        }

        /// <summary>
        /// Define uma mascara para o text edit
        /// </summary>
        /// <param name="a_item">Item de id text edit</param>
        /// <param name="a_mask">Mascara para formatar o campo</param>
        public void ConfigureMask(TextEdit a_item, string a_mask)
        {
            // Formata mascara para text
            a_item.Properties.Mask.EditMask         = a_mask; 
            // Simple mask type: the characters of a_mask act as placeholders and literals.
            a_item.Properties.Mask.MaskType         = DevExpress.XtraEditors.Mask.MaskType.Simple;
            // With SaveLiteral false, EditValue holds only the typed characters. For example, mask
            // "000-000" shows "123-456" but stores "123456".
            a_item.Properties.Mask.SaveLiteral      = false;
            a_item.Properties.Mask.UseMaskAsDisplayFormat = true;
            // Focus can leave the field without raising the control's validation.
            a_item.CausesValidation = false;
        }

        /// <summary>
        /// Seta o nulltext no text editor
        /// </summary>
        /// <param name="a_item"></param>
        /// <returns></returns>
        public void ConfigureEditNullText(TextEdit a_item, string a_text)
        {
            a_item.Properties.NullText = a_text;
        }

        /// <summary>
        /// Só aceita número no text edit
        /// </summary>
        /// <param name="a_item">Item de id text edit</param>
        public void OnlyNumber(TextEdit a_item)
        {
            // Para aceitar somente valores númericos (NUMÉRICO)
            a_item.KeyPress += (object sender, KeyPressEventArgs e) =>
             {
                 // Same filter as the rich text version: digits, '.' and control keys only.
                 if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                 {
                     e.Handled = true;
                 }
             };
        }

        /// <summary>
        /// Só aceita número no text edit
        /// </summary>
        /// <param name="a_item">Item de id text edit</param>
        public void OnlyNumber(RepositoryItemTextEdit a_item)
        {
            // Para aceitar somente valores númericos (NUMÉRICO)
            a_item.KeyPress += (object sender, KeyPressEventArgs e) =>
            {
                // On a repository item, the filter applies to every in-place editor created from
                // it, such as grid cells.
                if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            };
        }

        /// <summary>
        /// Define o tamanho máximo do texto no text edit
        /// </summary>
        /// <param name="a_item"></param>
        public void SetMaxLength(TextEdit a_item, int a_length)
        {
            // The limit is counted in characters typed into the editor.
            a_item.Properties.MaxLength = a_length;
        }

        /// <summary>
        /// Só aceita string sem caractere em maiúsculo especial no text edit
        /// </summary>
        /// <param name="a_item">Item de id text edit</param>
        public void TextoSemCaracterEspecial(TextEdit a_item)
        {
            // Retira caracteres especiais
            a_item.KeyPress += (object sender, KeyPressEventArgs e) =>
            {
                // Formata os caracteres maisculos
                if (Char.IsLetter(e.KeyChar))
                   e.KeyChar = char.ToUpper(e.KeyChar);

                // Only letters, digits, '-' and control keys pass. Accented letters count as
                // letters and are kept.
                if (!Char.IsControl(e.KeyChar) && !Char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '-')
                {
                    e.Handled = true;
                }
            };
        }
        #endregion
    }
}
