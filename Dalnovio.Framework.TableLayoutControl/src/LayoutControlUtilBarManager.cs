/*
 * Builds items for a DevExpress toolbar: a pick-only search combo, a search box with a glyph
 * button, and plain or drop-down image buttons. Each New* method creates its item and registers
 * any in-place editor with the bar's manager. It then adds the item to the bar and returns it, so
 * the caller can set captions and wire events. The bar must already have a Manager, since every
 * New* method reads a_bar.Manager. GetTextSearchValue reads back what the user is searching for.
 * Button images come from the shared ResourceImage singleton.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilBarManager
    {
        public BarManager Create()
        {
            return new BarManager();
        }

        /// <summary>
        /// Returns the search text, or an empty string when no editor is open and EditValue is
        /// null.
        /// </summary>
        public string GetTextSearchValue(BarEditItem a_item)
        {
            string _result = string.Empty;
            // An open in-place editor holds typed text before it is committed to EditValue, so its
            // Text is read first. A ComboBoxEdit is skipped here, so for the combo the committed
            // EditValue is used instead.
            if (a_item.Manager.ActiveEditor != null && !(a_item.Manager.ActiveEditor is ComboBoxEdit))
            {
                _result = a_item.Manager.ActiveEditor.Text;
            }
            else if (a_item.EditValue != null)
            {
                _result = a_item.EditValue.ToString();
            }
            return _result;
        }

        public BarEditItem NewComboSearch(Bar a_bar)
        {
            BarEditItem _item = new BarEditItem();
            RepositoryItemComboBox _itemCombo = new RepositoryItemComboBox();
            _item.CausesValidation = true;
            _item.Edit = _itemCombo;
            _item.EditWidth = 142;
            _item.Name = "cb_menu_campos_search";
            _item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            _item.Caption = "Buscar por";
            _itemCombo.AllowNullInput = DefaultBoolean.False;
            // HideTextEditor makes the combo pick-only, so the user cannot type into it.
            // AllowNullInput False stops the user from clearing the choice to null.
            _itemCombo.TextEditStyle = TextEditStyles.HideTextEditor;
            (a_bar.Manager as ComponentEditorContainer).RepositoryItems.Add(_itemCombo);
            a_bar.ItemLinks.Add(_item);
            return _item;
        }

        public BarEditItem NewTextSearch(Bar a_bar)
        {
            BarEditItem _item = new BarEditItem();
            RepositoryItemButtonEdit _itemText = new RepositoryItemButtonEdit();
            SerializableAppearanceObject _appearance1 = new SerializableAppearanceObject();
            SerializableAppearanceObject _appearance1Hot = new SerializableAppearanceObject();
            SerializableAppearanceObject _appearance1Pressed = new SerializableAppearanceObject();
            SerializableAppearanceObject _appearance1Disabled = new SerializableAppearanceObject();
            _appearance1.Font = new System.Drawing.Font("Tahoma", 12);
            _appearance1.Options.UseFont = true;
            _appearance1Hot.Font = new System.Drawing.Font("Tahoma", 12);
            _appearance1Hot.Options.UseFont = true;
            _itemText.Appearance.ForeColor = System.Drawing.Color.Gray;
            _itemText.Appearance.Options.UseForeColor = true;
            _itemText.AutoHeight = false;
            // The default ellipsis button is hidden and replaced by a single glyph button showing
            // the Find image. The normal and hot appearances of that button use Tahoma 12.
            _itemText.Buttons[0].Visible = false;
            _itemText.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, false, true, true, DevExpress.XtraEditors.ImageLocation.Default, SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find(), "", new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), _appearance1, _appearance1Hot, _appearance1Pressed, _appearance1Disabled, "", null, null, true) });
            _itemText.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _itemText.Name = "rib_menu_earch";
            _itemText.NullText = "Buscar...";
            _itemText.NullValuePrompt = "Buscar...";
            // Together with the next line, this keeps the "Buscar..." prompt visible whenever the
            // box is empty, even while it has focus.
            _itemText.NullValuePromptShowForEmptyValue = true;
            _itemText.ShowNullValuePromptWhenFocused = true;
            _item.Name = "menu_be_search";
            // A width of 300 is requested; AutoHeight was turned off on the editor above.
            _item.Size = new System.Drawing.Size(300, 0);
            _item.Edit = _itemText;
            (a_bar.Manager as ComponentEditorContainer).RepositoryItems.Add(_itemText);
            a_bar.AddItem(_item);
            return _item;
        }

        public BarButtonItem NewButtonLayout(Bar a_bar)
        {
            return NewButton(a_bar, SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Browser());
        }

        public BarButtonItem NewButtonRefresh(Bar a_bar)
        {
            return NewButton(a_bar, SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh());
        }

        public BarButtonItem NewButtonJob(Bar a_bar)
        {
            return NewButton(a_bar, SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Job());
        }

        /// <summary>
        /// Check-style button that opens a_popupControl as its drop-down. ActAsDropDown makes a
        /// click anywhere on the button open the popup, and AllowDrawArrow false hides the separate
        /// arrow.
        /// </summary>
        public BarButtonItem NewButtonUserAction(Bar a_bar, PopupControl a_popupControl)
        {
            BarButtonItem _item = NewButton(a_bar, SimpleSingleton<ResourceImage>.GetInstance().ViewForm().UserAction());
            _item.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            _item.DropDownControl = a_popupControl;
            _item.DropDownEnabled = true;
            _item.ActAsDropDown = true;
            _item.AllowDrawArrow = false;
            return _item;
        }

        /// <summary>
        /// Shared by the other New* buttons. The same image serves as both small and large glyph,
        /// so the button looks alike in either size. No caption is set here, so CaptionGlyph shows
        /// only the image until the caller sets Caption.
        /// </summary>
        public BarButtonItem NewButton(Bar a_bar, System.Drawing.Image a_image)
        {
            BarButtonItem _item = new BarButtonItem();
            _item.Glyph = a_image;
            _item.LargeGlyph = a_image;
            _item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            a_bar.AddItem(_item);
            return _item;
        }


    }
}
