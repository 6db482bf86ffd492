using DevExpress.XtraLayout;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe de linhas usada para exibir itens em um controle de TableLayoutControl
    /// </summary>
    public class TableLayoutControlRow
    {
        #region atributos e propriedades

        /// <summary>
        /// Lista de controles da linha
        /// </summary>
        public List<TableLayoutControlRowItem> Controls { get; private set; }

        /// <summary>
        /// Linha do TableLayout
        /// </summary>
        public RowDefinition Row { get; private set; }

        /// <summary>
        /// O tableLayoutControlDesigner que contém a linha
        /// </summary>
        public TableLayoutControlDesigner Layout { get; private set; }

        /// <summary>
        /// Índice da linha
        /// </summary>
        public int RowIndex { get; private set; }
        #endregion

        #region Métodos Privados

        /// <summary>
        /// Configura a linha
        /// </summary>
        private void ConfigureRow()
        {
            // The row sizes to its content, and RowIndex is its zero-based position among the row
            // definitions.
            Row = new RowDefinition();
            Row.SizeType = SizeType.AutoSize;
            Layout.Layout.Root.OptionsTableLayoutGroup.RowDefinitions.Add(Row);
            RowIndex = Layout.Layout.Root.OptionsTableLayoutGroup.RowDefinitions.Count - 1;
        }
        #endregion

        #region Construtores E Destrutores

        /// <summary>
        /// Construtor da linha
        /// </summary>
        /// <param name="a_layoutControl">Layout que contém a linha</param>
        public TableLayoutControlRow(TableLayoutControlDesigner a_layoutControl)
        {
            Controls = new List<TableLayoutControlRowItem>();
            Layout = a_layoutControl;
            ConfigureRow();
        }
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Cria um novo item de TableLayoutGroup
        /// </summary>
        /// <param name="a_component">Componente a ser insidido</param>
        /// <param name="a_columnIndex">Coluna que o componente vai ocupar</param>
        /// <returns>Retorna a linha que foi adicionada</returns>
        public TableLayoutControlRowItem NewItem(Control a_component
                                                 , int a_columnIndex = 1
                                                 , bool a_spacing = true)
        {
            // The span defaults to the full 12 columns whatever the starting column is. For
            // example, a_columnIndex 7 still requests a span of 12.
            return NewItem(a_component, a_columnIndex, Layout.LastColumn(), 1, a_spacing);
        }

        /// <summary>
        /// Cria um novo item de TableLayoutGroup que ocupa uma linha
        /// </summary>
        public TableLayoutControlRowItem NewItem(Control a_component, int a_columnIndex, int a_columnSpan)
        {
            return NewItem(a_component, a_columnIndex, a_columnSpan, 1);
        }

        /// <summary>
        /// Cria um novo item de TableLayoutGroup
        /// </summary>
        /// <param name="a_component">Componente a ser insidido</param>
        /// <param name="a_columnIndex">Coluna que o componente vai ocupar</param>
        /// <param name="a_columnSpan">Número de colunas que o componente vai ocupar</param>
        /// <param name="a_rowSpan">Número de linhas que o componente vai ocupar</param>
        /// <returns>Retorna a linha que foi adicionada</returns>
        public TableLayoutControlRowItem NewItem(Control a_component
                                                 , int a_columnIndex
                                                 , int a_columnSpan
                                                 , int a_rowSpan
                                                 , bool a_spacing = true)
        {
            try
            {
                // BeginUpdate and EndUpdate batch the layout change. finally makes sure EndUpdate
                // runs even if the item constructor throws.
                Layout.Layout.BeginUpdate();

                // a_columnIndex is 1-based and is converted to 0-based here. For example, column 1
                // becomes 0.
                Controls.Add(new TableLayoutControlRowItem(this, a_component, a_columnIndex - 1, a_columnSpan, a_rowSpan, a_spacing));
                
            }
            finally
            {
                Layout.Layout.EndUpdate();
            }

            // Returns the item added above, since it is the last one in the list.
            return Controls.Last();
        }

        /// <summary>
        /// Método usado para pular do TableLayoutRow do tableLayoutControlDesigner para o TableLayoutControlDesigner.
        /// </summary>
        /// <returns>Retorna o TableLayoutControlDesigner</returns>
        public TableLayoutControlDesigner BackToLayoutControl()
        {
            // Lets a chain of row calls return to the designer to fetch the next row.
            return Layout;
        }
        #endregion
    }
}
