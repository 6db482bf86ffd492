// Stand-in for DevExpress (not served): a filter criterion over the fields of a row; its text is the
// criteria language ([Field] >= #date#, Contains(...), And); a grid view keeps the rows it fits.
using System;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>The criterion's value for a row whose fields are read by name.</summary>
        internal abstract object Evaluate(Func<string, object> field);

        internal bool Fit(Func<string, object> field) => Evaluate(field) is bool fits && fits;
    }
}
