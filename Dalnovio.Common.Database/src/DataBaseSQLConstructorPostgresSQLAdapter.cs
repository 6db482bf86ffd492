/*
 * Builds Npgsql parameters and function-call SQL text, and is the object the PostgreSQL adapter's
 * GetConstructor hands out.
 */
using System.Linq;
using Npgsql;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Database{
 public class DataBaseSQLConstructorPostgresSQLAdapter:IDataBaseSQLConstructor {
    /// <summary>
    /// The type defaults to Uuid, so values that are not Guids need an explicit a_type.
    /// </summary>
    public object GetParameter(object a_args,string a_param = "@parameter",NpgsqlTypes.NpgsqlDbType a_type= NpgsqlTypes.NpgsqlDbType.Uuid){
        return new NpgsqlParameter(a_param,a_args) { NpgsqlDbType = a_type };        
    }
    public object GetParameter(byte[] a_args,string a_param = "@parameter"){
        return new NpgsqlParameter(a_param, a_args) { NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Bytea };
    }
    public string GetFunction(string a_name,string[] a_parameters){
        string Parameters = string.Empty;
        // The emptiness test picks "@x" for the first name and ",@x" for later ones; a null
        // a_parameters throws in ToList.
        a_parameters.ToList().ForEach(x => Parameters += Parameters.IfThenElse(Parameters == string.Empty, "@" + x, ",@" + x));
        return string.Format("select * from {0} ({1})",a_name,Parameters);
    }
 }

}
