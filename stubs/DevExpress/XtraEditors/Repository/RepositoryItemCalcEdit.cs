// Stand-in for DevExpress (not served): the settings of a CalcEdit (a number editor).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCalcEdit() { Buttons.Clear(); }

        public bool IsFloatValue { get; set; } = true;
    }
}
