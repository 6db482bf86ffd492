// Stand-in for DevExpress (not served): criteria joined with And or Or.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands);
        }

        public GroupOperatorType OperatorType { get; }
        /// <summary>
        /// A plain List here; DevExpress uses its own CriteriaOperatorCollection type.
        /// </summary>
        public List<CriteriaOperator> Operands { get; }

        internal override object Evaluate(Func<string, object> field)
            => OperatorType == GroupOperatorType.And ? Operands.All(o => o.Fit(field)) : Operands.Any(o => o.Fit(field));

        public override string ToString() => "(" + string.Join(" " + OperatorType + " ", Operands) + ")";
    }
}
