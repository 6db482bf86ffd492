// Stand-in for DevExpress (not served): a constant in a criterion.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }

        public object Value { get; }

        internal override object Evaluate(Func<string, object> field) => Value;

        public override string ToString()
        {
            switch (Value)
            {
                case null: return "?";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case DateTime d: return "#" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return Value.ToString();
            }
        }
    }
}
