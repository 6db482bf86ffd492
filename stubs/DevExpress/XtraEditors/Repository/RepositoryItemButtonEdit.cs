// Stand-in for DevExpress (not served): the settings of a ButtonEdit: its buttons (one ellipsis
// button to start with) and whether the text part takes typing.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Add(new EditorButton(DefaultButtonKind));
            Buttons.Changed += (s, e) => OnPropertiesChanged();
        }

        protected virtual ButtonPredefines DefaultButtonKind => ButtonPredefines.Ellipsis;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public BorderStyles ButtonsStyle { get; set; }
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

        public event ButtonPressedEventHandler ButtonClick;
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);
    }
}
