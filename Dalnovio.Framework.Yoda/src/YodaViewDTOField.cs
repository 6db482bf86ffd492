/*
 * Describes one view field: its property, label, SQL name and alias, and how its filter value is
 * obtained. Filter by default returns FilterValue as it is at call time, and callers may replace
 * it with a computed getter.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaViewDTOField
    {
        public string Property { get; set; }
        public string PropertyFK { get; set; }
        public string DisplayText { get; set; }
        public bool JsonType { get; set; }
        public string Alias { get; set; }
        public string SQLField { get; set; }
        public YodaDataType DataType { get; set; }
        public string FilterValue { get; set; }

        public delegate string GetFilterValueAction();
        public GetFilterValueAction Filter { get; set; }

        public YodaViewDTOField()
        {
            JsonType = false;
            Alias = "t1";
            SQLField = string.Empty;
            FilterValue = string.Empty;
            Filter = () =>
            {
                return FilterValue;
            };
        }

        public string GetFilterValue()
        {
            return Filter();
        }

        public string GetFieldWithAlias()
        {
            // With Alias "t1" and Property "nome", an empty SQLField gives "t1.nome" and SQLField
            // "nm" gives "t1.nm".
            return SQLField == string.Empty ? Alias + "." + Property : Alias + "." + SQLField;
        }
    }
}
