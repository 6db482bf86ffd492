/*
 * Base for authenticated API clients: subclasses supply the token call and the form fields, and
 * this class sends the requests through two transports. The Post overloads use a new HttpClient
 * per call, while PostJson and RequestToken run curl through CurlHttpClient. Only RequestToken and
 * the two-type Post put the base URL in front of resource; the other posts use resource exactly as
 * given.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Dalnovio.Common.Utils.source.Http;

namespace Dalnovio.Common.Utils.Http
{
    public abstract class ApiClient
    {
        private readonly string _baseUrl;

        public ApiClient(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public abstract String GetToken(String user, String password);

        protected abstract FormUrlEncodedContent CreateEncodedContent();

        /// <summary>
        /// A new HttpClient is built for every request and disposed by the caller's using block;
        /// with a null token no Authorization header is set.
        /// </summary>
        protected virtual HttpClient CreateClient(string token = null)
        {
            var client = new HttpClient();

            if (token == null)
                return client;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        protected KeyValuePair<string, string> AddParams(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        private HttpContent CreateBody<T>(T obj)
        {
            return new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
        }

        private string CreateBodyJson<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Reads the body before checking the status and returns it on any 2xx; otherwise it throws
        /// with the numeric and named status, e.g. "404 - NotFound", and the body is not included.
        /// </summary>
        protected async Task<string> Post<Request>(string resource, Request obj, string token = null)
        {
            using (var client = CreateClient(token))
            {
                var body = CreateBody(obj);

                var response = await client.PostAsync(resource ?? "", body);

                var result = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                    return result;
                else
                    throw new Exception(string.Format("A requisição à API retornou com o código {0} - {1}", (int)response.StatusCode, response.StatusCode));
            }
        }

        // Novo cliente (curl)
        protected ResponseHttp PostJson<Request>(string resource, Request obj, string token = null)
        {
            // Each call builds a new CurlHttpClient, so the check that curl.exe exists runs on
            // every request.
            var _client = new CurlHttpClient();
            var payload = CreateBodyJson(obj);

            var response = _client.PostJson(resource ?? "", payload, token);

            Console.WriteLine(response);

            // Throws for any code outside 200–299, including 0 when the status marker could not be
            // parsed; on success message holds the response body.
            if (!response.Ok())
                throw new Exception(string.Format("A requisição à API retornou com o código {0} - {1}", response.code, response.message));
            else
                return response;
        }

        // obsoleto
        protected async Task<Response> Post<Request, Response>(string resource, Request obj, string token = null)
        {
            using (var client = CreateClient(token))
            {
                using (var body = CreateBody(obj))
                {
                    // No status check happens here: whatever body comes back, success or error, is
                    // deserialized into Response.
                    var result = await (await client.PostAsync(_baseUrl + resource, body)).Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<Response>(result);
                }
            
            }
        }

        protected T RequestToken<T>(string resource)
        {
            CurlHttpClient _client = new CurlHttpClient();

            using (var content = CreateEncodedContent())
            {
                // Blocks on .Result to turn the form content into its url-encoded string, posts it
                // without a bearer token, and deserializes the body without checking the status.
                var result = _client.PostForm(_baseUrl + resource, content.ReadAsStringAsync().Result, null);
                Console.WriteLine("POST:");
                Console.WriteLine(result);
                return JsonConvert.DeserializeObject<T>(result.message);
            }
        }
    }
}
