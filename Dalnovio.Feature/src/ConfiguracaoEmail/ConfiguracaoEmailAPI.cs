/*
 * Request shape for an e-mail sending configuration: server, port, authentication flag, encryption
 * scheme, TLS version, login, password, and sender name and address, tied to a user. The insert
 * and update requests share this shape and differ only in the endpoint name in their APIAttribute.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    public class ConfiguracaoEmailAPI : APIModel
    {
        public Guid configuracaoemail { get; set; }
        public Guid usuario { get; set; }
        public string servidor { get; set; }
        public int porta { get; set; }
        public bool autenticacao { get; set; }
        public string metodocriptografia { get; set; }
        public string versaotls { get; set; }
        public string login { get; set; }
        /// <summary>
        /// The entity parser fills this with the encoded password, not the plain text.
        /// </summary>
        public string senha { get; set; }

        public string nomeremetente { get; set; }
        public string emailremetente { get; set; }
    }

    [APIAttribute("locacoes", "api_configuracaoemailalterar")]
    public class ConfiguracaoEmailAlterarAPI : ConfiguracaoEmailAPI
    {
    }

    [APIAttribute("locacoes", "api_configuracaoemailnovo")]
    public class ConfiguracaoEmailNovoAPI : ConfiguracaoEmailAPI
    {
    }
}
