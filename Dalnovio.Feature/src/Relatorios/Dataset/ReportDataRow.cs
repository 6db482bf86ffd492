using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// A typed row of a report table: each property reads and writes the column of its name.
    /// </summary>
    public class ReportDataRow : DataRow
    {
        public ReportDataRow(DataRowBuilder a_builder) : base(a_builder) { }

        protected T Get<T>([CallerMemberName] string a_column = null) => IsNull(a_column) ? default(T) : (T)this[a_column];

        protected void Set(object a_value, [CallerMemberName] string a_column = null) => this[a_column] = a_value ?? DBNull.Value;
    }
}
