// Stand-in for DevExpress (not served): a row's field named in a criterion.
using System;

namespace DevExpress.Data.Filtering
{
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; }

        internal override object Evaluate(Func<string, object> field)
        {
            var value = field(PropertyName);
            return value is DBNull ? null : value;
        }

        public override string ToString() => "[" + PropertyName + "]";
    }
}
