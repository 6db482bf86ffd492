// Stand-in for DevExpress (not served): the settings of a TextEdit: mask, length, casing,
// password character and the prompts shown while the value is empty.
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private char passwordChar;
        private CharacterCasing characterCasing;
        private string nullText = "", nullValuePrompt = "";
        private bool nullValuePromptShowForEmptyValue, showNullValuePromptWhenFocused;

        public RepositoryItemTextEdit() { Mask.Changed += (s, e) => OnPropertiesChanged(); }

        public MaskProperties Mask { get; } = new MaskProperties();
        public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
        public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }
        public char PasswordChar { get => passwordChar; set { passwordChar = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get => characterCasing; set { characterCasing = value; OnPropertiesChanged(); } }
        public bool UseSystemPasswordChar { get; set; }
        public override string NullText { get => nullText; set { nullText = value ?? ""; OnPropertiesChanged(); } }
        public string NullValuePrompt { get => nullValuePrompt; set { nullValuePrompt = value ?? ""; OnPropertiesChanged(); } }
        public bool NullValuePromptShowForEmptyValue { get => nullValuePromptShowForEmptyValue; set { nullValuePromptShowForEmptyValue = value; OnPropertiesChanged(); } }
        public bool ShowNullValuePromptWhenFocused { get => showNullValuePromptWhenFocused; set { showNullValuePromptWhenFocused = value; OnPropertiesChanged(); } }
        public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; }
        private System.Drawing.Image contextImage;
        /// <summary>An image shown in front of the text.</summary>
        public System.Drawing.Image ContextImage { get => contextImage; set { contextImage = value; OnPropertiesChanged(); } }

        /// <summary>With the mask set as display format the mask formats the shown text.</summary>
        protected override string FormatValue(object editValue)
            => Mask.Active && Mask.UseMaskAsDisplayFormat ? Mask.Format(editValue) : base.FormatValue(editValue);
    }
}
