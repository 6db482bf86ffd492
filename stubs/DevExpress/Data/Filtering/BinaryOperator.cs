// Stand-in for DevExpress (not served): a field compared with a value; a row without the field does not fit.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
        {
            LeftOperand = new OperandProperty(propertyName);
            RightOperand = new OperandValue(value);
            OperatorType = type;
        }

        public CriteriaOperator LeftOperand { get; }
        public CriteriaOperator RightOperand { get; }
        public BinaryOperatorType OperatorType { get; }

        internal override object Evaluate(Func<string, object> field)
        {
            var left = LeftOperand.Evaluate(field);
            var right = RightOperand.Evaluate(field);
            if (left == null || right == null) return false;
            if (left.GetType() != right.GetType()) right = Convert.ChangeType(right, left.GetType(), CultureInfo.CurrentCulture);
            int order = ((IComparable)left).CompareTo(right);
            // Only GreaterOrEqual and Less are compared here; DevExpress also offers Equal,
            // Greater and its other comparisons.
            return OperatorType == BinaryOperatorType.GreaterOrEqual ? order >= 0 : order < 0;
        }

        public override string ToString() => LeftOperand + (OperatorType == BinaryOperatorType.GreaterOrEqual ? " >= " : " < ") + RightOperand;
    }
}
