using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe que exibe componentes da tela em coluna e linhas
    /// </summary>
    public class TableLayoutControlDesigner
    {
        #region ATRIBUTOS E PROPRIEDADES

        /// <summary>
        /// Lista de linhas
        /// </summary>
        public List<TableLayoutControlRow> Rows { get; set; }

        /// <summary>
        /// Lista de colunas
        /// </summary>
        private List<ColumnDefinition> Columns { get; set; }

        /// <summary>
        /// Layout para exibição de componentes (tableLayout)
        /// </summary>
        public LayoutControl Layout { get; private set; }

        /// <summary>
        /// Linha atual
        /// </summary>
        public int CurrentRow { get; set; }
        #endregion

        #region CONSTRUTORES E DESTRUTORES 

        /// <summary>
        /// Configura o controle
        /// </summary>
        /// <param name="a_rowNumber">Define quantas linhas existirão no controle</param>
        /// <param name="a_columnNumber">Define quantas colunas existirão no controle</param>
        private void ConfigureLayoutControl(int a_rowNumber, int a_columnNumber, bool a_notPagging)
        {
            // ADICIONA ATRIBUTOS AO TABELA
            Layout.Root.LayoutMode = LayoutMode.Table;

            // The layout fills its parent and scrolls when the items do not fit.
            Layout.Dock = DockStyle.Fill;
            Layout.AutoScroll = true;


            // When a_notPagging is false, the group indents and the padding are removed so items
            // sit flush against the edges.
            if (!a_notPagging)
            {

                Layout.OptionsView.EnableIndentsInGroupsWithoutBorders = false;
                Layout.Root.EnableIndentsWithoutBorders = DefaultBoolean.False;

                Layout.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            }

            // LIMPA BASE
            Layout.Root.OptionsTableLayoutGroup.ColumnDefinitions.Clear();
            // Definitions are cleared before adding the 12 columns and the rows, so only the ones
            // created here remain.
            Layout.Root.OptionsTableLayoutGroup.RowDefinitions.Clear();

            // CRIA COLUNAS
            for (int ColumnIndex = 1; ColumnIndex <= a_columnNumber; ColumnIndex++)
            {
                // Percent columns with no explicit width share the total width.
                ColumnDefinition Column = new ColumnDefinition();
                Column.SizeType = SizeType.Percent;
                Columns.Add(Column);
                Layout.Root.OptionsTableLayoutGroup.ColumnDefinitions.Add(Column);
            }

            // CRIA LINHAS
            AddRows(a_rowNumber);
        }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="a_rowNumber">Define quantas linhas existirão no controle</param>
        /// <param name="a_notPagging">Quando falso, remove os recuos e o espaçamento do layout</param>
        public TableLayoutControlDesigner(int a_rowNumber = 0, bool a_notPagging = true)
        {
            // CurrentRow 0 means GetRow has not been called yet.
            CurrentRow = 0;
            Rows = new List<TableLayoutControlRow>();
            Columns = new List<ColumnDefinition>();
            Layout = new LayoutControl();

            // The grid always has 12 columns. With a_rowNumber 0 there are no rows until AddRows
            // is called.
            ConfigureLayoutControl(a_rowNumber, 12, a_notPagging);
        }
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Pega a linha na ordem definida
        /// </summary>
        /// <returns>A linha na ordem definida</returns>
        public TableLayoutControlRow GetRow()
        {
            // The cursor advances before the lookup, so the first call returns Rows[0]. A call
            // past the last row throws, but CurrentRow stays incremented.
            CurrentRow += 1;
            if (CurrentRow > Rows.Count)
            {
                throw new Exception(string.Format("A linha {0} não foi desenhada anteriormente.", CurrentRow));
            }

            return Rows[CurrentRow - 1];
        }

        /// <summary>
        /// Adiciona uma linha nova ao layout
        /// </summary>
        public TableLayoutControlDesigner AddRows(int a_rows)
        {
            // Each new row appends its own RowDefinition to the layout. A value of zero or less
            // adds nothing.
            for(int row = 1; row <= a_rows; row++)
            {
                Rows.Add(new TableLayoutControlRow(this));
            }
            return this;
        }

        /// <summary>
        /// Obtém a última coluna da lista.
        /// </summary>
        /// <returns>Retorna a última coluna da lista.</returns>
        public int LastColumn()
        {
            // Returns the column count, which is always 12 here.
            return Columns.Count;
        }


        /// <summary>
        /// Finaliza a construção do layout.
        /// </summary>
        public void Build()
        {
        }

        /// <summary>
        /// Obtém o número de linhas
        /// </summary>
        /// <returns>Retorna o número de linhas</returns>
        public int RowCount()
        {
            return Rows.Count;
        }

        /// <summary>
        /// Esconde ou mostra qualquer control do layout
        /// </summary>
        /// <param name="a_control">Controle a ser escondido</param>
        /// <param name="a_hide">True = Esconde False = Mostra</param>
        public void ShowHideControl(Control a_control, bool a_hide)
        {
            // A control placed in the layout is hidden through its layout item, so the space it
            // used collapses.
            if (Layout.GetItemByControl(a_control) != null)
            {
                Layout.GetItemByControl(a_control).Visibility = a_hide ? LayoutVisibility.Never : LayoutVisibility.Always;
            }
            else
            {
                // A control outside the layout is hidden directly. A LayoutControlItem kept in its
                // Tag is updated too.
                a_control.Visible = !a_hide; // Não esta no layout
                // Se o Tag for um item de layout, ajusta também a visibilidade do item
                if (a_control.Tag is LayoutControlItem)
                {
                    ((LayoutControlItem)a_control.Tag).Visibility = a_hide ? LayoutVisibility.Never : LayoutVisibility.Always;
                }
            }
        }

        /// <summary>
        /// Ajusta o texto do item pelo controle
        /// </summary>
        /// <param name="a_control"></param>
        /// <param name="a_text"></param>
        public void SetItemText(Control a_control, string a_text, bool a_textVisible)
        {
            // A control that is not in the layout is ignored.
            if (Layout.GetItemByControl(a_control) != null)
            {
                LayoutControlItem Item = Layout.GetItemByControl(a_control);
                Item.Text = a_text;
                Item.TextVisible = a_textVisible;

            }
        }
        #endregion
    }
}
