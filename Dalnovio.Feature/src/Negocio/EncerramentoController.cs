/*
 * Sends the closure-phase operations of an order and the before/after image records to the API
 * layer, and loads an order together with its proposal. Each write method opens an APIController
 * in a using block, sends the payload built by the entity's matching ParserTo... method and
 * returns the APIResultSet as is, so failures show up only in that result. RetriveByID extends the
 * base lookup by attaching the fully loaded proposal that shares the order's documento.
 */
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using System;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Common.Utils;
using Npgsql;

namespace Dalnovio.Feature.Negocio
{
    //Antiga controller para a seção de locação em fase de encerramento
    public class EncerramentoController : YodaController<NegocioEntity>
    {
        /// <summary>
        /// Created in the constructor; RetriveByID depends on it being set.
        /// </summary>
        YodaRepository<PropostaEntity> PropostaRepository { get; set; }

        YodaRepository<AreaNegocioEntity> AreaNegocioRepository { get; set; }

        public EncerramentoController()
        {
            this.PropostaRepository = new YodaRepository<PropostaEntity>(false);
        }

        /// <summary>
        /// A null result from the base lookup is returned at once, so no proposal lookup runs for a
        /// missing order.
        /// </summary>
        public override NegocioEntity RetriveByID(NegocioEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);

            if (a_entity == null)
                return a_entity;

            PropostaController PropostaController = new PropostaController();

            // The repository only finds the proposal row by the shared documento, and
            // PropostaController.RetriveByID then reloads it with its related data; when nothing
            // matches, Proposta stays null.
            a_entity.Proposta = PropostaRepository.RetriveOne(x => x.documento == a_entity.documento);
            if (a_entity.Proposta != null)
            {
                a_entity.Proposta = PropostaController.RetriveByID(a_entity.Proposta);
            }

            return a_entity;
        }

        /// <summary>
        /// Insert, Update, Delete, Process, ProcessFromOriginal and DesProcess differ only in which
        /// parser builds the payload.
        /// </summary>
        public APIResultSet Insert(NegocioEntity a_entity)
        {
            APIResultSet result;
            // The using block disposes the API controller right after the call, even if ExecuteAPI
            // throws.
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoNovoAPI());
            }
            return result;
        }

        public APIResultSet Update(NegocioEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoAlterarAPI());
            }
            return result;
        }

        public APIResultSet Delete(NegocioEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoExcluirAPI());
            }
            return result;
        }

        public APIResultSet Process(NegocioEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoProcessarAPI());
            }
            return result;
        }

        public APIResultSet ProcessFromOriginal(NegocioEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoProcessarFromOriginalAPI());
            }
            return result;
        }

        public APIResultSet DesProcess(NegocioEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToEncerramentoDesprocessarAPI());
            }
            return result;
        }

        public APIResultSet ConfirmAllAddress(Guid a_proposta)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                // Calls the api_propostaativo_confirmarendereco routine under locacoes, passing
                // the proposal Guid as text through ToQuotedStr.
                result = apiController.ExecuteAPI("locacoes", "api_propostaativo_confirmarendereco", a_proposta.ToString().ToQuotedStr());
            }
            return result;
        }
    }

    //Controller da seção de imagens antes e depois para o processo de locação
    public class ImagemComplementoController : YodaController<ImagemComplementoEntity>
    {
        /// <summary>
        /// Insert and Delete follow the same pattern as the closure controller: the payload comes
        /// from the entity's parser and the result is returned unchanged.
        /// </summary>
        public APIResultSet Insert(ImagemComplementoEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToImagemComplementoNovoAPI());
            }
            return result;
        }

        public APIResultSet Delete(ImagemComplementoEntity a_entity)
        {
            APIResultSet result;
            using (APIController apiController = new APIController())
            {
                result = apiController.ExecuteAPI(a_entity.ParserToImagemComplementoExcluirAPI());
            }
            return result;
        }
    }
}
