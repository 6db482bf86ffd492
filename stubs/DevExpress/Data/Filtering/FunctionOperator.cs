// Stand-in for DevExpress (not served): a function of criteria: Upper(text), Contains(text, part).
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Filtering
{
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands);
        }

        public FunctionOperatorType OperatorType { get; }
        public List<CriteriaOperator> Operands { get; }

        internal override object Evaluate(Func<string, object> field)
        {
            var text = Operands[0].Evaluate(field)?.ToString();
            if (OperatorType == FunctionOperatorType.Upper) return text?.ToUpper();
            // Any type but Upper is run as Contains; DevExpress offers many more functions, such
            // as StartsWith.
            var part = Operands[1].Evaluate(field)?.ToString();
            return text != null && part != null && text.Contains(part);
        }

        public override string ToString() => OperatorType + "(" + string.Join(", ", Operands) + ")";
    }
}
