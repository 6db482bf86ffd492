/*
 * Maps .NET property types and custom field names to YodaDataType values, falling back to Text for
 * anything not matched.
 */
using System;
using System.Reflection;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaUtilDataType
    {
        /// <summary>
        /// Each value type matches together with its Nullable form, so int and int? both give
        /// Integer. Types not listed, such as long or double, give Text. A null a_type throws when
        /// PropertyType is read.
        /// </summary>
        public static YodaDataType ParserFromPropertyType(PropertyInfo a_type)
        {
            var type = a_type.PropertyType;

            if (type == typeof(System.String))
            {
                return YodaDataType.Text;
            }
            else if (type == typeof(System.Int32) || type == typeof(System.Nullable<int>))
            {
                return YodaDataType.Integer;
            }
            else if (type == typeof(System.Boolean) || type == typeof(System.Nullable<bool>))
            {
                return YodaDataType.Boolean;
            }
            else if (type == typeof(System.DateTime) || type == typeof(System.Nullable<System.DateTime>))
            {
                return YodaDataType.DateTime;
            }
            else if (type == typeof(System.Decimal) || type == typeof(System.Nullable<System.Decimal>))
            {
                return YodaDataType.Numeric;
            }
            else
            {
                return YodaDataType.Text;
            }
        }

        /// <summary>
        /// Compares a_type with the description text of YodaCustomFieldDataType.TextEdit, obtained
        /// through the enum extension; each branch returns Text.
        /// </summary>
        public static YodaDataType ParserFromCustomFieldEnumerator(string a_type)
        {
            if (a_type == YodaCustomFieldDataType.TextEdit.GetEnumDescription()) //método de extensão de enum
            {
                return YodaDataType.Text;
            }
            else if (a_type == YodaCustomFieldDataType.TextEdit.GetEnumDescription())
            {
                return YodaDataType.Text;
            }
            else
            {
                return YodaDataType.Text;
            }
        }

    }
}
