// Stand-in for DevExpress (not served): whether an editor's text box takes typing
// (Standard), shows text without typing (DisableTextEditor) or lets the user only pick (HideTextEditor).
namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
}
