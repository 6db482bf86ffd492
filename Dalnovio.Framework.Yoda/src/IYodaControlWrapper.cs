using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using System.Drawing;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Grid or tree control wrapper that lets the views drive either control type the same way.
    /// </summary>
    public interface IYodaControlWrapper
    {
        /// <summary>
        /// Retorna o controle de GUI associado ao wrapper.
        /// </summary>
        /// <returns>Controle de GUI</returns>
        Control GetControl();
        /// <summary>
        /// Define os registros que o controle vai exibir.
        /// </summary>
        /// <param name="a_dataSource"></param>
        void SetDataSource(BindingSource a_dataSource);
        /// <summary>
        /// Recarrega a exibição do buffer de exibição.
        /// </summary>
        void RefreshData();
        /// <summary>
        /// Define se o controle é visivel ou não ao usuário.
        /// </summary>
        /// <param name="a_visible"></param>
        void SetVisible(Boolean a_visible);
        /// <summary>
        /// Recarrega o buffer de exibição de um registro.
        /// </summary>
        /// <param name="a_row"></param>
        void RefreshRow(int a_row);
        /// <summary>
        /// Traz o registro exibido para foco.
        /// </summary>
        int FocusedRowHandle();
        /// <summary>
        /// Index of the first visible row.
        /// </summary>
        int TopRowIndex();
        /// <summary>
        /// Define um registro para exibir em foco.
        /// </summary>
        /// <param name="a_row"></param>
        void SetFocusedRowHandle(int a_row);
        /// <summary>
        /// Adiciona um handler para eventos do mouse no controle.
        /// </summary>
        /// <param name="a_event"></param>
        void SetMouseEventHandler(MouseEventHandler a_event);
        /// <summary>
        /// Adiciona um handler que será executado quando o registro do topo do controle de exibição mudar.
        /// </summary>
        /// <param name="a_event"></param>
        void SetTopRowChangedEventHandler(EventHandler a_event);
        /// <summary>
        /// Adiciona um handler para manipular o estilo de exibição de uma célula.
        /// </summary>
        /// <param name="a_event"></param>
        void SetRowCellStyleEventHandler(RowCellStyleEventHandler a_event);
        /// <summary>
        /// Adiciona um handler para manipular o estilo de exibição de uma célula (Somente no controle estilo árvore).
        /// </summary>
        /// <param name="a_event"></param>
        void SetNodeCellStyleEventHandler(GetCustomNodeCellStyleEventHandler a_event);
        /// <summary>
        /// Define se o cabeçalho de exibição será visivel ao usuário.
        /// </summary>
        /// <param name="a_visible"></param>
        void HideColumnHeader(Boolean a_visible);
        /// <summary>
        /// Traz informações sobre um ponto do controle de exibição (x ou y)
        /// </summary>
        /// <param name="a_point">Ponto refente a consulta</param>
        /// <returns>Retorna verdadeiro se o ponto for apontado a algum registro do buffer de exibição do controle</returns>
        Boolean InfoRowCell(Point a_point);
        /// <summary>
        /// Traz a identificação do registro apontado pelo ponto e que sera utilizado pelo controle para selecionar o registro
        /// </summary>
        /// <param name="a_point">Ponto a ser utilizado para fazer a consulta</param>
        /// <returns></returns>
        int InfoRowHandle(Point a_point);
        /// <summary>
        /// Traz a quantidade de colunas definidas no controle.
        /// </summary>
        /// <returns>Retorna a quantidade de colunas</returns>
        int GetColumnCount();
        /// <summary>
        /// Adiciona uma nova coluna ao controle.
        /// </summary>
        /// <param name="a_column">Nova coluna a ser adicionada</param>
        void AddColumn(Object a_column);
        /// <summary>
        /// Cria uma nova coluna para o controle.
        /// </summary>
        /// <param name="a_caption">Título da coluna que será exibido ao usuário</param>
        /// <param name="a_fieldName">Nome do campo que será utilizado para exibição na coluna</param>
        /// <returns>Retorna a nova coluna criada</returns>
        Object NewColumn(String a_caption, String a_fieldName);
        /// <summary>
        /// Retorna uma coluna do controle através do índice.
        /// </summary>
        /// <param name="a_index"></param>
        /// <returns></returns>
        Object GetColumn(int a_index);
        /// <summary>
        /// Retorna uma coluna do controle através do nome da coluna
        /// </summary>
        /// <param name="a_columnName">Nome da coluna</param>
        /// <returns></returns>
        Object GetColumn(String a_columnName);
        /// <summary>
        /// Oculta/Exibe uma coluna pai somente com a exibição das colunas filhas
        /// </summary>
        /// <param name="a_columnName">Nome da coluna pai</param>
        /// <param name="visibility">Visibilidade a ser setada (por default false, mas também pode ser true)</param>
        void ChangeVisibilityColumn(String a_columnName, bool visibility = false);
        /// <summary>
        /// Alterna a visibilidade de uma coluna no controle passando o índice da coluna
        /// </summary>
        /// <param name="a_index">Índice da coluna a ser alterada</param>
        /// <param name="a_visible">Valor recebido do caption</param>
        void SetColumnVisible(int a_index, Boolean a_visible);
        /// <summary>
        /// Retorna o nome do campo (atributo do objeto) exibido na coluna definida por índice.
        /// </summary>
        /// <param name="a_index">Índice da coluna</param>
        /// <returns>Retorna o nome do campo (atributo do objeto).</returns>
        String GetColumnFieldName(int a_index);
        /// <summary>
        /// Aplica um componente de edição para a coluna desejada.
        /// </summary>
        /// <param name="a_index"></param>
        /// <param name="a_repository"></param>
        void SetRepositoryItem(int a_index, RepositoryItem a_repository);
        /// <summary>
        /// Aplica um componente de edição para a coluna desejada.
        /// </summary>
        /// <param name="a_fieldName"></param>
        /// <param name="a_repository"></param>
        void SetRepositoryItem(String a_fieldName, RepositoryItem a_repository);
        /// <summary>
        /// Limpa as colunas criadas
        /// </summary>
        void ClearColumns();
        /// <summary>
        /// configura o grid para modo de exibição
        /// </summary>
        /// <param name="a_entity"> entidade onde irá buscar o formato de exibição que irá ser exibidi no grid</param>
        void ConfigureViewMode(YodaEntity a_entity);
        /// <summary>
        /// Expande os grupos quando utilizado a propriedade GroupBy nos atributos da exibição
        /// </summary>
        void ExpandGroup();

        /// <summary>
        /// Handler for a double click on the control, removed by UnsetDoubleClick.
        /// </summary>
        void SetDoubleClick(EventHandler click);

        void UnsetDoubleClick();

        void Export();

        /// <summary>
        /// Turns on check boxes for rows, whose indexes GetSelectedRows returns.
        /// </summary>
        void EnableCheck(bool useCheck);

        int[] GetSelectedRows();
    }
}
