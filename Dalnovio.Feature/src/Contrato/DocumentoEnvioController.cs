/*
 * Sends envio documents through the API layer. Insert, Update and Delete map the entity with its
 * Parser methods and return the result unchecked. EfetivarEnvios and DesfazerEnvios build
 * ItemContratoPorCategoriaAPI and ItemContratoPorCategoriaDesfazAPI by hand from the
 * documentoenvio key. They turn any non-OK Codigo into an exception carrying the API's Mensagem,
 * so their callers see failure as a throw rather than as a result.
 */
using System;

using Dalnovio.API;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    public class DocumentoEnvioController : YodaController<DocumentoEnvioEntity>
    {
        public APIResultSet Insert(DocumentoEnvioEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsDocumentoEnvio = apiController.ExecuteAPI(a_entity.ParserToDocumentoEnvioNovoAPI());
                return arsDocumentoEnvio;
            }
        }

        public APIResultSet Update(DocumentoEnvioEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsDocumentoEnvio = apiController.ExecuteAPI(a_entity.ParserToDocumentosEnviosAlterarAPI());
                return arsDocumentoEnvio;
            }
        }

        public APIResultSet Delete(DocumentoEnvioEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                APIResultSet arsDocumentoEnvio = apiController.ExecuteAPI(a_entity.ParserToDocumentosEnviosExcluirAPI());
                return arsDocumentoEnvio;
            }
        }

        public APIResultSet EfetivarEnvios(DocumentoEnvioEntity a_entity)
        {
            try
            {
                using (APIController apiController = new APIController())
                {
                    ItemContratoPorCategoriaAPI itemContratoPorCategoria = new ItemContratoPorCategoriaAPI();
                    itemContratoPorCategoria.documentoenvio = a_entity.documentoenvio;
                    // The user id comes from the shared DataBaseSessionSingleton session, so this
                    // needs a current session with a user.
                    itemContratoPorCategoria.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                    APIResultSet arsEfetivaEnvios = apiController.ExecuteAPI(itemContratoPorCategoria);

                    // Any Codigo other than "OK" becomes an exception whose message is the API's
                    // Mensagem; the catch below rethrows it.
                    if (arsEfetivaEnvios.Codigo != "OK")
                        throw new Exception(arsEfetivaEnvios.Mensagem);

                    return arsEfetivaEnvios;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public APIResultSet DesfazerEnvios(DocumentoEnvioEntity a_entity)
        {
            try
            {
                using (APIController apiController = new APIController())
                {
                    ItemContratoPorCategoriaDesfazAPI itemContratoPorCategoriaDesfaz = new ItemContratoPorCategoriaDesfazAPI();
                    // Only the envio document key is set on this request.
                    itemContratoPorCategoriaDesfaz.documentoenvio = a_entity.documentoenvio;
                    APIResultSet arsDesfazEnvios = apiController.ExecuteAPI(itemContratoPorCategoriaDesfaz);

                    // As in EfetivarEnvios, a non-OK Codigo is raised as an exception.
                    if (arsDesfazEnvios.Codigo != "OK")
                        throw new Exception(arsDesfazEnvios.Mensagem);

                    return arsDesfazEnvios;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
