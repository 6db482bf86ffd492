/*
 * Holds the JSON returned by ns.api_session_retrieve, which
 * CoreApplicationSessionRepository.GetSession deserializes into it. Usuario, EntidadeEmpresarial,
 * PerfilUsuario and GrupoEmpresarial are single SessionModel values, and Empresas,
 * Estabelecimentos and Conjuntos are lists. With OptOut, every public member is mapped unless it
 * is excluded.
 */
using Dalnovio.Common.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dalnovio.Framework.CoreApplication
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CoreApllicationSessionResultSet {
        public SessionModel Usuario { get; set; }
        public SessionModel EntidadeEmpresarial { get; set; }
        public SessionModel PerfilUsuario { get; set; }
        public SessionModel GrupoEmpresarial { get; set; }
        public List<SessionModel> Empresas { get; set; }
        public List<SessionModel> Estabelecimentos { get; set; }
        public List<SessionConjuntoModel> Conjuntos { get; set; }

        public Guid GrupoFavorito { get; set; }
    }
}
