// Stand-in for DevExpress (not served): the settings of a CalcEdit (a number editor).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCalcEdit() { Buttons.Clear(); }

        public int Precision { get; set; } = 6;
        public bool IsFloatValue { get; set; } = true;
    }
}
