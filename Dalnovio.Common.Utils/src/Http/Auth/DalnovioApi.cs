/*
 * Gets a bearer token with an OpenID Connect password grant. GetToken stores the credentials, and
 * RequestToken then calls back into CreateEncodedContent, which reads them, so the assignments
 * must come before the request.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace Dalnovio.Common.Utils.Http.Auth
{
    public abstract class DalnovioApi : ApiClient
    {
        protected string User;
        protected string Password;
        private readonly object _tokenLock = new object();

        protected DalnovioApi(string baseUrl) : base(baseUrl)
        {

        }

        public override string GetToken(string user, string password)
        {
            // These fields are shared by the singleton, so calls are serialized to keep each
            // user's credentials together until the token is requested.
            lock (_tokenLock)
            {
                User = user;
                Password = password;

                // The path is appended to the base URL given to the constructor; only access_token
                // is returned, and the expiry and refresh token are dropped.
                var response = RequestToken<RequestTokenResponse>("auth/realms/master/protocol/openid-connect/token");

                return response.access_token;
            }
        }

        protected override FormUrlEncodedContent CreateEncodedContent()
        {
            var content = new FormUrlEncodedContent(new[]
            {
                AddParams("grant_type", "password"),
                AddParams("scope", "offline_access"),
                AddParams("username", User),
                AddParams("password", Password),
                AddParams("client_id", "YOUR_CLIENT_ID")
            });

            return content;
        }
    }

    /// <summary>
    /// Property names match the JSON keys of the token response, which Newtonsoft binds by name.
    /// </summary>
    public class RequestTokenResponse
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }
    }
}
