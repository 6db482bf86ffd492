/*
 * Reads AtivoEntity records through the inherited YodaController lookups and sends each write to
 * the remote API. Insert, Update and Delete convert the entity with their own parser method and
 * run it through a new APIController that is disposed when the call returns. RetriveByID makes
 * sure a loaded record without an address still carries an EnderecoEntity object.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Produto
{
    public class AtivoController : YodaController<AtivoEntity>
    {
        public override AtivoEntity RetriveByID(AtivoEntity a_entity)
        {
            if (!a_entity.endereco_id.HasValue)
            {
                a_entity.Endereco = new EnderecoEntity();
            }

            // base.RetriveByID may return a different object, so the endereco_id check is repeated
            // on its result. A record with no endereco_id then ends up holding an empty
            // EnderecoEntity instead of null.
            a_entity = base.RetriveByID(a_entity);
            // A missing record returns null here, before the address step would dereference it.
            if (a_entity == null) return a_entity;

            if (!a_entity.endereco_id.HasValue)
            {
                a_entity.Endereco = new EnderecoEntity();
            }

            return a_entity;
        }

        public APIResultSet Insert(AtivoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoNovoAPI());
            }
        }

        public APIResultSet Update(AtivoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoAlterarAPI());
            }
        }

        public APIResultSet Delete(AtivoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoExcluirAPI());
            }
        }

        /// <summary>
        /// Verifica se o objeto da ordem de serviço que utiliza o item do ativo já foi locado ou não
        /// </summary>
        public bool ObjetoBaseTemObjetoServicoLocado(Guid a_objetoservicobase)
        {
            // True when at least one record with this objetoservicobase is in the Locado
            // situation. All matches are loaded before they are counted, so zero matches gives
            // false.
            return RetriveAll(x => x.objetoservicobase == a_objetoservicobase
                                && x.situacao == SituacaoHistoricoAtivo.Locado).Count > 0;
        }

    }
}
