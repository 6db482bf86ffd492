/*
 * Decides whether the installation is licensed for the module whose codigo it searches for,
 * returning a status string and setting ModuloLocacoes when licensed. ValidaLicenca reads the API
 * key and the cached license JSON from ns.configuracoes and asks the remote license service. It
 * falls back to the cache when that request fails or answers non-OK. A successful online answer
 * refreshes the cache's module list and check date and writes the cache back, so the offline path
 * accepts it for five more days.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Npgsql;
using NpgsqlTypes;
using RestSharp;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Dalnovio.Framework.CoreApplication
{
    public class LicenciamentoController
    {
        public Modulo ModuloLocacoes { get; private set; }

        /// <summary>
        /// Sends the key in an apiKey header through a synchronous Execute and returns the response
        /// whatever its status, leaving the check to the caller.
        /// </summary>
        public async Task<IRestResponse> GetJsonLicenciamento(string apikey)
        {
            try
            {
                var client = new RestClient("https://licenciamento.example/v2/api/licenca/instalacao");
                var request = new RestRequest(Method.GET);
                request.AddHeader("content-type", "application/x-www-form-urlencoded");
                request.AddHeader("apiKey", apikey);
                IRestResponse response = client.Execute(request);
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string ValidaLicenca()
        {
            try
            {
                string sql1 = @"select valor from ns.configuracoes where campo = 44 and aplicacao = 0";
                string sql2 = @"select valor from ns.configuracoes where campo = 43 and aplicacao = 0";

                var lda_configuracoes1 = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(sql1, null);
                var lda_configuracoes2 = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(sql2, null);

                // A missing configuration row gives an empty string.
                string apiKey = lda_configuracoes1.Count > 0 ? Convert.ToString(lda_configuracoes1[0][0].Item2) : "";
                string jsonLocal = lda_configuracoes2.Count > 0 ? Convert.ToString(lda_configuracoes2[0][0].Item2) : "";

                IRestResponse jsonGet = null;
                try
                {
                    // Any failure leaves jsonGet null, which the check below treats like a non-OK
                    // answer.
                    jsonGet = GetJsonLicenciamento(apiKey).Result;
                }
                catch (Exception)
                {

                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();

                LicencaLocalEntity lLLocal = serializer.Deserialize<LicencaLocalEntity>(jsonLocal);
                if (jsonGet?.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    if (lLLocal == null)
                        return "SEM_LICENCA";

                    // Example: a cache last checked six days ago fails here, while one checked
                    // four days ago passes.
                    if (lLLocal.DataUltimaVerificacaoLicenca < DateTime.Now.AddDays(-5))
                        return "SEM_VALIDACAO_INTERNET";

                    // The codigo comparison is exact and case-sensitive, and the first match wins.
                    var verificar_modulo_locacao = lLLocal.Modulos.Where(x => x.codigo == "nsjLocacoes").FirstOrDefault();

                    if (verificar_modulo_locacao != null)
                    {
                        this.ModuloLocacoes = verificar_modulo_locacao;

                        return "OK";
                    }

                    return "SEM_LICENCA";
                }

                LicencaEntity lL = serializer.Deserialize<LicencaEntity>(jsonGet.Content);

                var verificar_modulo_locacao2 = lL.modulos.Where(x => x.codigo == "nsjLocacoes").FirstOrDefault();

                if (lLLocal == null)
                    lLLocal = new LicencaLocalEntity();

                // Only the check date and the modules are refreshed; cliente, Serial and the other
                // cached fields keep their stored values.
                lLLocal.DataUltimaVerificacaoLicenca = DateTime.Now;
                lLLocal.Modulos = lL.modulos;

                var serializer2 = new Newtonsoft.Json.JsonSerializer();

                // Dates are written in the yyyy-MM-dd HH:mm:ss format, and the JSON is indented.
                jsonLocal = JsonConvert.SerializeObject(lLLocal, Formatting.Indented,
                    new JsonConverter[] { new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" } });

                var l_conn = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn();
                string sql = "update ns.configuracoes set valor = @valor where campo = 43 and aplicacao = 0";
                l_conn.OpenSQL(sql, new object[] { l_conn.GetConstructor().GetParameter(jsonLocal, "@valor", NpgsqlDbType.Text) }, null, null);

                // The cache is saved before this test, so it is refreshed even when the module is
                // absent.
                if (verificar_modulo_locacao2 != null)
                {
                    this.ModuloLocacoes = verificar_modulo_locacao2;

                    return "OK";
                }

                return "SEM_LICENCA";

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    
}
