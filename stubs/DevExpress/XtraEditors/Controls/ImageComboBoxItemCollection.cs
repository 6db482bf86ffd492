// Stand-in for DevExpress (not served): ImageComboBoxItems of an image combo; AddEnum lists an
// enumeration's members (their [Description] text, or the name, as caption).
using System;
using System.ComponentModel;
using System.Reflection;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public void AddEnum(Type enumType) => AddEnum(enumType, false);

        public void AddEnum(Type enumType, bool addEnumeratorIntegerValues)
        {
            foreach (var name in Enum.GetNames(enumType))
            {
                var member = Enum.Parse(enumType, name);
                var attr = enumType.GetField(name).GetCustomAttribute<DescriptionAttribute>();
                Add(new ImageComboBoxItem(attr?.Description ?? name, addEnumeratorIntegerValues ? Convert.ToInt32(member) : member));
            }
        }
    }
}
