/*
 * Keeps a per-editor valid flag in a static dictionary and applies validation styling to editors.
 * The BaseEditExtension getter registers an unknown editor as valid; the setter records a flag.
 * Apply evaluates a rule, or treats it as passed when forced, then through UpdateUI styles the
 * editor: a failure gives a red border, an error image and the message as tooltip on the
 * LayoutControlItem in Tag, and flags the editor invalid. A pass restyles the editor only while
 * its flag is still true, so when several rules share an editor, one failure keeps it red until
 * the flag is reset.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    public static class BaseEditExtension
    {
        /// <summary>
        /// Keyed by editor instance and shared across all forms; no entry is removed here, so the
        /// dictionary holds a reference to each editor ever checked.
        /// </summary>
        private static System.Collections.Generic.Dictionary<BaseEdit, bool> validlist = new System.Collections.Generic.Dictionary<BaseEdit, bool>();

        public static bool IsValid(this BaseEdit a_baseedit)
        {
            // An editor seen for the first time counts as valid; a null editor makes the
            // dictionary throw ArgumentNullException.
            if (!(validlist.ContainsKey(a_baseedit)))
                validlist.Add(a_baseedit, true);
            return validlist[a_baseedit];
        }

        public static void IsValid(this BaseEdit a_baseedit, bool a_isvalid)
        {
            // A null editor is ignored by the setter.
            if (a_baseedit != null)
                if (!(validlist.ContainsKey(a_baseedit)))
                    validlist.Add(a_baseedit, a_isvalid);
                else
                    validlist[a_baseedit] = a_isvalid;
        }
    }
    public class YodaValidatorComponentControl<Entity> where Entity : YodaEntity, new()
    {
        public bool Apply(Entity a_entity, YodaValidatorExpression<Entity> a_validator, bool a_forceValid = false)
        {
            // When forced, the predicate is not evaluated at all.
            var Result = a_forceValid ? true : a_validator.Validate(a_entity);
            YodaExtensionControl.UpdateUI(a_validator.BaseEdit, new UpdateUIAction(() =>
            {
                if (Result)
                {
                    if (a_validator.BaseEdit.IsValid())
                    {
                        // The editor that has focus gets a sky-blue simple border; any other gets
                        // the default gray border.
                        if (a_validator.BaseEdit.FindForm() != null && a_validator.BaseEdit.FindForm().ActiveControl == a_validator.BaseEdit)
                        {
                            a_validator.BaseEdit.BorderStyle = BorderStyles.Simple;
                            a_validator.BaseEdit.Properties.Appearance.BorderColor = Color.SkyBlue;
                        }
                        else
                        {
                            a_validator.BaseEdit.BorderStyle = BorderStyles.Default;
                            a_validator.BaseEdit.Properties.Appearance.BorderColor = Color.Gray;
                        }
                        #region [ Style ]
                        a_validator.BaseEdit.Properties.AppearanceFocused.BorderColor = Color.SkyBlue;
                        #endregion
                        // Tag, when set, is expected to hold the LayoutControlItem wrapping the
                        // editor; any other type yields null from the cast and a
                        // NullReferenceException.
                        if (a_validator.BaseEdit.Tag != null)
                        {
                            (a_validator.BaseEdit.Tag as LayoutControlItem).Image = null;
                            (a_validator.BaseEdit.Tag as LayoutControlItem).OptionsToolTip.ImmediateToolTip = false;
                            (a_validator.BaseEdit.Tag as LayoutControlItem).OptionsToolTip.ToolTip = string.Empty;
                        }
                    }
                }
                else
                {
                    a_validator.BaseEdit.BorderStyle = BorderStyles.Simple;
                    a_validator.BaseEdit.Properties.Appearance.BorderColor = Color.Red;
                    a_validator.BaseEdit.Properties.AppearanceFocused.BorderColor = Color.Red;
                    if (a_validator.BaseEdit.Tag != null)
                    {
                        (a_validator.BaseEdit.Tag as LayoutControlItem).Image = SimpleSingleton<ResourceImage>
                            .GetInstance().ViewForm().Error();
                        (a_validator.BaseEdit.Tag as LayoutControlItem).OptionsToolTip.ImmediateToolTip = true;
                        (a_validator.BaseEdit.Tag as LayoutControlItem).OptionsToolTip.ToolTip = a_validator.Message;
                    }
                    // Clearing the flag makes later passing rules on the same editor skip the
                    // restyle above.
                    a_validator.BaseEdit.IsValid(false);
                }

            }));

            // The result is returned straight away, independent of when the UI update runs.
            return Result;
        }
    }
}
