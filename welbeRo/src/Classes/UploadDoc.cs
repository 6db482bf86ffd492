/*
 * Posts one XML document to the upload service and reports whether the reply had a success status.
 * The base URL comes from GerenteURL. The tenant and API key are read from GerenteParametro on
 * every call and kept in the fields.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace welbeRo.Classes
{
    class UploadDoc
    {
        private HttpClient http;
        private string tenant;
        private string apiKey;

        public Boolean upload(string xml_conteudo)
        {
            tenant = GerenteParametro.tenant;
            apiKey = GerenteParametro.apiKey;

            HttpClient httpClient = new HttpClient();
            httpClient.BaseAddress = new Uri(GerenteURL.RecuperarURLBase());
            httpClient.DefaultRequestHeaders.Add("apikey", apiKey);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
            // StringContent sends the XML with its default text/plain UTF-8 content type.
            HttpContent content = new StringContent(xml_conteudo);

            try
            {
                // Blocks on Result until the reply arrives. For example, tenant "abc" posts to
                // /api/abc/upload under the base URL. Transport errors arrive wrapped in an
                // AggregateException and are rethrown unchanged.
                HttpResponseMessage response = httpClient.PostAsync("/api/" + tenant + "/upload", content).Result;
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
