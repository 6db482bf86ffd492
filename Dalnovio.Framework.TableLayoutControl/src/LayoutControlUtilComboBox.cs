using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de combobox para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilComboBox
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de ComboBox
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ImageComboBoxEdit Create()
        {
            // Every editor built here shares the same edit font. HideTextEditor makes the box
            // pick-only, so the user can choose a listed item but cannot type a free value.
            ImageComboBoxEdit Column = new ImageComboBoxEdit();
            Column.Font = TableLayoutControlStyle.ComponentViewEdit();
            Column.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            
            return Column;
        }

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para edição de ComboBox
        /// </summary>
        /// <returns>Retorna a o componente</returns>
        public ImageComboBoxEdit Create<T>(bool a_valueIsDescription = false, bool a_enable = true)
        {

            // Starts from the base editor so the font and the pick-only style stay the same across
            // all enum combos.
            ImageComboBoxEdit Column = Create();

            // Items appear in the order Enumerations.GetValues returns them. An enum with no
            // members gives an empty list.
            foreach (T type in Enumerations.GetValues<T>())
            {
                ImageComboBoxItem Item = new ImageComboBoxItem();
                // type as Enum is null when T is not an enum type, so T is expected to be an
                // enumeration.
                Item.Description = Enumerations.GetEnumDescription(type as Enum);

                // When a_valueIsDescription is true, the EditValue becomes the description text.
                // Two members with the same description then give two items with equal values.
                if (!a_valueIsDescription)
                    Item.Value = type;
                else
                    Item.Value = Item.Description;

                Column.Properties.Items.Add(Item);
            }

            Column.Enabled = a_enable;

            return Column;
        }


        /// <summary>
        /// Builds the same list as Create&lt;T&gt;, but each value is the member's number as an
        /// int. For example, a member declared as 3 gives EditValue 3, which suits integer columns.
        /// </summary>
        public ImageComboBoxEdit CreateIntMode<T>()
        {

            ImageComboBoxEdit Column = Create();

            foreach (T type in Enumerations.GetValues<T>())
            {
                ImageComboBoxItem Item = new ImageComboBoxItem();
                Item.Description = Enumerations.GetEnumDescription(type as Enum);

                // Convert.ToInt32 throws OverflowException when the enum is backed by a type whose
                // value does not fit in an int.
                Item.Value = Convert.ToInt32(type as Enum);

                Column.Properties.Items.Add(Item);
            }

            return Column;
        }

        /// <summary>
        /// Each value is the member's name, since Convert.ToString of an enum gives its name. When
        /// a_valueIsDescription is true, the description is used instead.
        /// </summary>
        public ImageComboBoxEdit CreateStringMode<T>(bool a_valueIsDescription = false, bool includeBlank = false)
        {

            ImageComboBoxEdit Column = Create();
            if (includeBlank)
                Column.Properties.Items.Add(new ImageComboBoxItem(string.Empty, null));

            foreach (T type in Enumerations.GetValues<T>())
            {
                ImageComboBoxItem Item = new ImageComboBoxItem();
                Item.Description = Enumerations.GetEnumDescription(type as Enum);

                if (!a_valueIsDescription)
                    Item.Value = Convert.ToString(type as Enum);
                else
                    Item.Value = Item.Description;

                Column.Properties.Items.Add(Item);
            }

            return Column;
        }
        #endregion

    }
}
