/*
 * Singleton client that gets a new token on every GerarCTe call and posts the payload as JSON to a
 * fixed absolute CTe URL, returning the raw response body.
 */
using Newtonsoft.Json;
using Dalnovio.Common.Utils.source.Http.CTe.Requests;
using Dalnovio.Common.Utils.source.Http;
using System;
using Dalnovio.Common.Utils.Http.Auth;
using System.Net.Http;

namespace Dalnovio.Common.Utils.Http.CTe
{
    public class CTeWebClient : DalnovioApi
    {
        const string _resource = "https://api.dalnovio.example/forca-venda/4514/ctes";
        private static readonly CTeWebClient _instance = new CTeWebClient();

        public static CTeWebClient Instance
        {
            get { return _instance; }
        }
        private CTeWebClient() : base("https://auth.dalnovio.example/") { }

        public string GerarCTe(string user, string password, int tenant, GerarCTeRequest payload = null)
        {
            string _token = GetToken(user, password);
            // The tenant is written into the body and also sent in the query string, replacing any
            // value the caller set.
            payload.tenant = tenant;
            ResponseHttp response = PostJson($"{_resource}?tenant={tenant}", payload, _token);

            Console.WriteLine("Resposta do servidor:");
            Console.WriteLine(response.message);
            return response.message;
        }
    }
}
