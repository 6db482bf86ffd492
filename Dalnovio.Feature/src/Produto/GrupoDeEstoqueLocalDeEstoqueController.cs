/*
 * Manages the link rows between a grupo de estoque and a local de estoque. Insert and Delete go
 * through the API with a per-call APIController. The query methods run SQL directly: two open a
 * connection from the connection singleton, run a select exists query, and close the connection in
 * finally. RetornaEstoquesDisponiveis uses the Yoda SQL constructor and maps each row onto a
 * LocalDeEstoqueEntity by column name.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueLocalDeEstoqueController : YodaController<GrupoDeEstoqueLocalDeEstoqueEntity>
    {

        public APIResultSet Insert(GrupoDeEstoqueLocalDeEstoqueEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoDeEstoqueLocalDeEstoqueNovoAPI());
            }
        }

        public APIResultSet Delete(GrupoDeEstoqueLocalDeEstoqueEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoDeEstoqueLocalDeEstoqueExcluirAPI());
            }
        }

        /// <summary>
        /// True when the location is already linked to any grupo de estoque in
        /// locacoes.gruposdeestoqueslocaisdeestoques.
        /// </summary>
        public bool EstoqueJaUtilizado(Guid localdeestoque)
        {
            // The connection is opened here and closed in finally, so each call uses it for a
            // single query.
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            NpgsqlDataReader rs = null;
            bool resultado = false;
            try
            {

                conn.Open();
                // select exists always returns exactly one boolean row, so the result reflects the
                // query rather than the default false.
                string sql = "select exists(select 1 from locacoes.gruposdeestoqueslocaisdeestoques where localdeestoque = @localdeestoque)";
                NpgsqlCommand cm = new NpgsqlCommand(sql, conn);
                cm.Parameters.AddWithValue("localdeestoque", localdeestoque);


                rs = cm.ExecuteReader();

                // resultado stays false only if no row is read.
                if (rs.Read())
                    resultado = (bool)rs[0];



                rs.Close();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
                rs.Close();
            }
            return resultado;
        }

        /// <summary>
        /// True when grupodeestoque already holds at least one local de estoque belonging to this
        /// estabelecimento. The join on estoque.locaisdeestoques supplies the estabelecimento of
        /// each linked location.
        /// </summary>
        public bool EstabelecimentoExisteNoGrupo(Guid estabelecimento, Guid grupodeestoque)
        {
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            NpgsqlDataReader rs = null;
            bool resultado = false;
            try
            {

                conn.Open();

                // Both values are bound as parameters by name, and those names must match the
                // placeholders in this string.
                string sql = "select exists " +
                    "(select 1 " +
                    "   from locacoes.gruposdeestoqueslocaisdeestoques gel " +
                    "   join estoque.locaisdeestoques les " +
                    "     on les.localdeestoque = gel.localdeestoque " +
                    "  where gel.grupodeestoque = @grupodeestoque " +
                    "   and les.estabelecimento = @estabelecimento)";
                NpgsqlCommand cm = new NpgsqlCommand(sql, conn);
                cm.Parameters.AddWithValue("grupodeestoque", grupodeestoque);
                cm.Parameters.AddWithValue("estabelecimento", estabelecimento);


                rs = cm.ExecuteReader();

                if (rs.Read())
                    resultado = (bool)rs[0];



                rs.Close();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
                rs.Close();
            }
            return resultado;
        }


        /// <summary>
        /// Returns every local de estoque not yet linked to any grupo de estoque. An empty list
        /// means all locations are already grouped.
        /// </summary>
        public List<LocalDeEstoqueEntity> RetornaEstoquesDisponiveis()
        {
            YodaViewDTO<LocalDeEstoqueEntity> t_new_look = new YodaViewDTO<LocalDeEstoqueEntity>();
            // The selected column names must match LocalDeEstoqueEntity properties, because each
            // column name is passed as a property name. Renaming a column changes which property
            // receives the value.
            string t_sql = @" select localdeestoque, codigo, nome, estabelecimento 
  from estoque.locaisdeestoques le
 where not exists(select 1
                    from locacoes.gruposdeestoqueslocaisdeestoques
                   where localdeestoque = le.localdeestoque) ";

            List<List<Tuple<string, object>>> sql_parameters = (List<List<Tuple<string, object>>>)SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(t_sql, null);
            return sql_parameters.Select(res =>
            {
                LocalDeEstoqueEntity equip = new LocalDeEstoqueEntity();
                // Copies each (column, value) pair of the row onto a fresh entity, one entity per
                // row.
                res.ForEach(field =>
                {
                    //Atualiza o atributo equip com os valores retornados do banco de dados
                    Dalnovio.Framework.Yoda.YodaExtensionEntity.SetPropertyValue(equip, field.Item1, field.Item2);
                });
                return equip;
            }
            ).ToList();
        }
    }
}
