using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Reads rental records for assets; no write operations are defined here.
    /// </summary>
    public class LocacoesAtivoController : YodaController<LocacoesAtivoEntity>
    {
        /// <summary>
        /// Returns the base result unchanged, including null.
        /// </summary>
        public override LocacoesAtivoEntity RetriveByID(LocacoesAtivoEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null) return a_entity;
            return a_entity;
        }

        /// <summary>
        /// Verifica se o objeto da ordem de serviço que utiliza o item do ativo já foi locado ou não
        /// </summary>
        public bool ObjetoBaseTemObjetoServicoLocado(Guid a_objetoservicobase)
        {
            // True when at least one record for this base service object is in the Locado
            // situation.
            return RetriveAll(x => x.objetoservicobase_id == a_objetoservicobase
                                && x.situacao == LocacoesAtivoSituacao.Locado).Count > 0;
        }
    }
}
