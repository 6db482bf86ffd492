using DevExpress.XtraEditors;
namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de check edit para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilCheckEdit
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de check edit
        /// </summary>
        /// <param name="a_text">Texto da caixa de seleção, quando preenchido coloca o texto ao lado do quadrado.</param>
        /// <returns>Retorna a o componente</returns>
        public CheckEdit Create(string a_text = "")
        {
            // With an empty a_text only the square is shown, with no caption beside it.
            CheckEdit Column = new CheckEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Text = a_text;
            return Column;
        }
        #endregion

    }
}
