/*
 * Names two custom field editor kinds, each tagged with a short Description code.
 */
using System.ComponentModel;

namespace Dalnovio.Framework.Yoda
{
    public enum YodaCustomFieldDataType
    {
        [Description("TE")]
        TextEdit,
        [Description("CB")]
        ComboBox
    }
}
