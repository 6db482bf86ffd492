using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de memo edit para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilMemoEdit
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de memo edit
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public MemoEdit Create()
        {
            // Multi-line plain-text editor with the shared edit font and no other settings.
            MemoEdit Column = new MemoEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            return Column;
        }
        #endregion

    }
}
