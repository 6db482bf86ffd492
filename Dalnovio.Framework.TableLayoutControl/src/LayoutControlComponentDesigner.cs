/*
 * Hands out a new helper object for each kind of editor, grid, bar or container. Each method here
 * calls new on the matching helper class and returns it. The class keeps no state, so callers
 * chain straight into the helper, as in LayoutControlComponentDesigner.GroupControl().Create(...).
 * Because every call builds a fresh helper, nothing set on one returned helper is seen by the next
 * call. The helpers do the real work and may call back in here, as the grid detail helper does for
 * its group controls.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public static class LayoutControlComponentDesigner
    {
        public static LayoutControlUtilPictureEdit PictureEdit()
        {
            return new LayoutControlUtilPictureEdit();
        }

        public static LayoutControlUtilTabControl TabControl()
        {
            return new LayoutControlUtilTabControl();
        }

        public static LayoutControlUtilBarManager BarManager()
        {
            return new LayoutControlUtilBarManager();
        }

        public static LayoutControlUtilPopupMenu PopupMenu()
        {
            return new LayoutControlUtilPopupMenu();
        }

        /// <summary>
        /// The helper returned here builds its panels through GroupControl() from this class. That
        /// makes it depend on the group helper's Create and AddControl methods.
        /// </summary>
        public static LayoutControlUtilGridControlDetail GridControlDetail()
        {
            return new LayoutControlUtilGridControlDetail();
        }

        public static LayoutControlUtilGridControl GridControl()
        {
            return new LayoutControlUtilGridControl();
        }

        public static LayoutControlUtilTreeList TreeList()
        {
            return new LayoutControlUtilTreeList();
        }

        public static LayoutControlUtilGridView GridView()
        {
            return new LayoutControlUtilGridView();
        }

        public static LayoutControlUtilRepositoryComponent Repository()
        {
            return new LayoutControlUtilRepositoryComponent();
        }

        public static LayoutControlUtilTextEdit TextEdit()
        {
            return new LayoutControlUtilTextEdit();
        }

        public static LayoutControlUtilRichTextEdit RichTextEdit()
        {
            return new LayoutControlUtilRichTextEdit();
        }

        public static LayoutControlUtilCalcEdit CalcEdit()
        {
            return new LayoutControlUtilCalcEdit();
        }

        public static LayoutControlUtilMemoEdit MemoEdit()
        {
            return new LayoutControlUtilMemoEdit();
        }

        public static LayoutControlUtilLabelControl LabelControl()
        {
            return new LayoutControlUtilLabelControl();
        }

        public static LayoutControlUtilButton Button()
        {
            return new LayoutControlUtilButton();
        }

        /// <summary>
        /// The group helper is also what the grid detail helper uses to nest a toolbar and a grid
        /// inside one master group.
        /// </summary>
        public static LayoutControlUtilGroupControl GroupControl()
        {
            return new LayoutControlUtilGroupControl();
        }

        public static LayoutControlUtilDateEdit DateEdit()
        {
            return new LayoutControlUtilDateEdit();
        }

        /// <summary>
        /// The helper returned here builds a DevExpress DateEdit as well. It sets a mask with day,
        /// month, year, hours and minutes, which sets it apart from the helper that DateEdit()
        /// returns.
        /// </summary>
        public static LayoutControlUtilDateTimeEdit DateTimeEdit()
        {
            return new LayoutControlUtilDateTimeEdit();
        }

        public static LayoutControlUtilTimeEdit TimeEdit()
        {
            return new LayoutControlUtilTimeEdit();
        }

        public static LayoutControlUtilSpinEdit SpinEdit()
        {
            return new LayoutControlUtilSpinEdit();
        }

        public static LayoutControlUtilCheckEdit CheckEdit()
        {
            return new LayoutControlUtilCheckEdit();
        }

        public static LayoutControlUtilComboBox ComboBox()
        {
            return new LayoutControlUtilComboBox();
        }

        public static LayoutControlUtilLookUpEdit LookUpEdit()
        {
            return new LayoutControlUtilLookUpEdit();
        }

        public static LayoutControlUtilButtonEdit ButtonEdit()
        {
            return new LayoutControlUtilButtonEdit();
        }

        /// <summary>
        /// The helper returned here creates a RadioGroup, and its AddControl method takes items
        /// made by the helper from RadioGroupItem().
        /// </summary>
        public static LayoutControlUtilRadioGroup RadioGroup()
        {
            return new LayoutControlUtilRadioGroup();
        }

        public static LayoutControlUtilRadioGroupItem RadioGroupItem()
        {
            return new LayoutControlUtilRadioGroupItem();
        }

    }
}
