/*
 * Wraps DocumentoRetornoEntity actions. Insert, Delete and Update each convert the entity with
 * their own parser and return the result set unchecked. EfetivarRetornos and DesfazerRetornos
 * build a request from the document id and the logged-in user's id, and turn any non-OK code into
 * an exception.
 */
using System;

using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.API;

using Npgsql;
using NpgsqlTypes;

using Dalnovio.Common.Resource;
using System.Windows.Forms;


namespace Dalnovio.Feature.Contrato
{
    public class DocumentoRetornoController : YodaController<DocumentoRetornoEntity>
    {
        /// <summary>
        /// Insert, Delete and Update differ only in the parser used. Each opens its own
        /// APIController for that one call.
        /// </summary>
        public APIResultSet Insert(DocumentoRetornoEntity a_entity)
        {
           using (APIController api = new APIController())
            {
                return api.ExecuteAPI
                    (
                        a_entity.ParserToDocumentoRetornoNovoAPI()
                    );
            }
        }

        public APIResultSet Delete(DocumentoRetornoEntity a_entity)
        {

            using (APIController api = new APIController())
            {
                return api.ExecuteAPI
                    (
                        a_entity.ParserToDocumentoRetornoExcluirAPI()
                    );
            }

        }

        public APIResultSet Update(DocumentoRetornoEntity a_entity)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI
                    (
                        a_entity.ParserToDocumentoRetornoAlterarAPI()
                    );
            }
        }

        public APIResultSet EfetivarRetornos(DocumentoRetornoEntity a_entity)
        {
            try
            {
                using (APIController api = new APIController())
                {

                    ItemContratoRetornoAPI efetivar = new ItemContratoRetornoAPI();
                    efetivar.documentoretorno = a_entity.documentoretorno;
                    // The user id is read from the database session singleton at call time, so a
                    // session must exist before this runs.
                    efetivar.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                    APIResultSet retorno = api.ExecuteAPI(efetivar);

                    // Only a result with Codigo "OK" is returned. Anything else raises an
                    // exception with the API's Mensagem, so callers never receive a failed result
                    // from this method.
                    if (retorno.Codigo != "OK")
                        throw new Exception(retorno.Mensagem);

                    return retorno;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public APIResultSet DesfazerRetornos(DocumentoRetornoEntity a_entity)
        {
            try
            {
                using (APIController api = new APIController())
                {

                    ItemContratoDesfazRetornoAPI desfazer = new ItemContratoDesfazRetornoAPI();

                    desfazer.documentoretorno = a_entity.documentoretorno;
                    // Mirrors EfetivarRetornos with the undo request: same document id, same
                    // session user, and the same rule that only "OK" comes back as a result.
                    desfazer.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;


                    APIResultSet retorno = api.ExecuteAPI(desfazer);

                    if (retorno.Codigo != "OK")
                        throw new Exception(retorno.Mensagem);

                    return retorno;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

    }



}
