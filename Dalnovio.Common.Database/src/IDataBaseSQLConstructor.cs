using System;

namespace Dalnovio.Common.Database {
    public interface IDataBaseSQLConstructor {
        /// <summary>
        /// Constrói um parâmetro.
        /// </summary>
        object GetParameter(Object a_args,String a_param="@parameter", NpgsqlTypes.NpgsqlDbType type = NpgsqlTypes.NpgsqlDbType.Uuid);

        /// <summary>
        /// Constrói um parâmetro.
        /// </summary>
        object GetParameter(byte[] a_args, String a_param = "@parameter");

        /// <summary>
        /// Constrói uma chamada de função.
        /// </summary>
        string GetFunction(string a_name, string[] a_parameters);
    }
}
