/*
 * Loads the session JSON for a user and business entity through ns.api_session_retrieve, and
 * records a user's last group. GetSession first resolves a missing or empty entity id to a
 * fallback. It then passes both ids as uuid parameters and deserializes the returned JSON into
 * CoreApllicationSessionResultSet. SetUltimoGrupo writes ns.usuarios.ultimogrupo.
 */
using Dalnovio.Common.Utils;
using Newtonsoft.Json;
using Npgsql;
using NpgsqlTypes;
using System;

namespace Dalnovio.Framework.CoreApplication
{
    public static class CoreApplicationSessionRepository
    {

        public static CoreApllicationSessionResultSet GetSession(Guid a_id_usuario, Guid? a_od_entidade_empresarial)
        {
            var l_idm = SimpleSingleton<Common.Database.DataBaseConnSingleton>.GetInstance().GetConn();

            string l_sql = @"select ns.api_session_retrieve(@usuario_id, @entidade_empresarial_id)";

            var l_entidade_empresarial = a_od_entidade_empresarial;

            // The fallback is the id column of the user's row in ns.usuariosgruposfavoritos, or
            // else a grupoempresarial from ns.gruposempresariais. With no ORDER BY, which row that
            // second query returns is not fixed.
            if (a_od_entidade_empresarial == null || a_od_entidade_empresarial == Guid.Empty)
            {
                string l_sql_favorito = @"select coalesce((select id from ns.usuariosgruposfavoritos where id_usuario = @usuario_id), (select grupoempresarial from ns.gruposempresariais limit 1))";
                var l_favorito = Common.Utils.SimpleSingleton<Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(l_sql_favorito, new object[] { l_idm.GetConstructor().GetParameter(a_id_usuario, "@usuario_id", NpgsqlDbType.Uuid) });
                // COALESCE without a FROM clause always returns one row, so the first column of
                // the first row holds the chosen id.
                l_entidade_empresarial = Guid.Parse(l_favorito[0][0].Item2.ToString());
            }

            var l_temp = l_idm.OpenJsonSQL<CoreApllicationSessionResultSet>(
                            l_sql,
                            new object[] {
                                l_idm.GetConstructor().GetParameter(a_id_usuario, "@usuario_id", NpgsqlDbType.Uuid),
                                l_idm.GetConstructor().GetParameter(l_entidade_empresarial.Value, "@entidade_empresarial_id", NpgsqlDbType.Uuid)
                            }

                        );

            return l_temp;
        }

        public static void SetUltimoGrupo(Guid a_id_usuario, Guid a_id_grupo)
        {
            var l_idm = SimpleSingleton<Common.Database.DataBaseConnSingleton>.GetInstance().GetConn();

            // Changes only the row whose usuario matches; no row changes when the id is unknown.
            l_idm.OpenSQL("update ns.usuarios set ultimogrupo = @grupo where usuario = @usuario",
                            new object[] {
                                l_idm.GetConstructor().GetParameter(a_id_grupo, "@grupo", NpgsqlDbType.Uuid),
                                l_idm.GetConstructor().GetParameter(a_id_usuario, "@usuario", NpgsqlDbType.Uuid)
                            });

        }

    }
}
