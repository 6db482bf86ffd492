/*
 * Adds parameters to a DbCommand from a flat array of alternating names and values.
 */
using System;
using System.Data.Common;

namespace docEngineNet.Database
{
    public static class DbExtentions
    {
        public static void AddParameters(this DbCommand command, object[] parms)
        {
            if (parms != null && parms.Length != 0)
            {
                // Example: {"@id", 5, "@name", ""} gives @id=5 and @name=DBNull, and the empty
                // string is also set to null in the caller's array. An odd-length array throws
                // IndexOutOfRangeException.
                for (int i = 0; i < parms.Length; i += 2)
                {
                    string paramName = parms[i].ToString();

                    if (parms[i + 1] is string && (string)parms[i + 1] == "") parms[i + 1] = null;

                    object paramValue = parms[i + 1] ?? DBNull.Value;

                    DbParameter paramObj = command.CreateParameter();
                    paramObj.ParameterName = paramName;
                    paramObj.Value = paramValue;
                    command.Parameters.Add(paramObj);
                }
            }
        }
    }
}
