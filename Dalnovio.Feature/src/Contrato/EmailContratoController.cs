/*
 * Internal controller in which Insert, Update and Delete each send an EmailContratoEntity through
 * its Parser method to APIController.ExecuteAPI and return the result.
 * PodeConfigurarEmailsParaOContrato answers from the client record linked to the contract.
 */
using Dalnovio.API;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.Contrato
{
    class EmailContratoController : YodaController<EmailContratoEntity>
    {

        public APIResultSet Insert(EmailContratoEntity entity)
        {
            var api = new APIController();
            var emailContrato = api.ExecuteAPI(entity.ParserToEmailContratoNovoAPI());
            return emailContrato;
        }

        public APIResultSet Update(EmailContratoEntity entity)
        {
            var api = new APIController();
            var emailContrato = api.ExecuteAPI(entity.ParserToEmailContratoAlterarAPI());
            return emailContrato;
        }

        public APIResultSet Delete(EmailContratoEntity entity)
        {
            var api = new APIController();
            var emailContrato = api.ExecuteAPI(entity.ParserToEmailContratoExcluirAPI());
            return emailContrato;
        }

        /// <summary>
        /// Looks up the client whose id equals contrato.participante. It returns true only when
        /// that client exists and contratounificadonacobranca is false; a missing client or a true
        /// flag both give false.
        /// </summary>
        public bool PodeConfigurarEmailsParaOContrato(ContratoEntity contrato)
        {
            var clienteController = new ClienteController();
            var cliente = clienteController.RetriveOne(cli => cli.id == contrato.participante);
            return cliente != null && !cliente.contratounificadonacobranca;
        }

    }
}
