// Stand-in for DevExpress (not served): the column and row definitions of a table layout group.
namespace DevExpress.XtraLayout
{
    public class OptionsTableLayoutGroup
    {
        public ColumnDefinitions ColumnDefinitions { get; } = new ColumnDefinitions();
        public RowDefinitions RowDefinitions { get; } = new RowDefinitions();
    }
}
