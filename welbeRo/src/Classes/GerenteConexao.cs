/*
 * Hands out one shared PostgreSQL connection object, created on the first call from
 * GerenteParametro.string_conexao and returned unopened to every caller.
 */
using Devart.Data.PostgreSql;
using welbeRo.Classes;

namespace welbeRo.Classes
{
    class GerenteConexao
    {
        private static PgSqlConnection Conexao = null;
        private static string string_conexao;
        
        private GerenteConexao()
        {
        }

        public static PgSqlConnection GetConexao()
        {
            if (Conexao == null)
            {
                string_conexao = GerenteParametro.string_conexao;
                Conexao = new PgSqlConnection(string_conexao);
            }
            // string_conexao is read only on the first call, so this keeps reapplying that first
            // value.
            Conexao.ConnectionString = string_conexao;
            return Conexao;
        }

       
    }
}
