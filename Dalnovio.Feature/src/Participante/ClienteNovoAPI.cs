/*
 * Holds the data for a new client. ClienteController.Insert builds it through
 * ParserToClienteNovoAPI and reads the API's Mensagem as the created client's Guid. When that
 * succeeds, it normalizes the default addresses. Its properties are the same as those of the
 * update and natural-person models.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_clientenovo_v2")]
    public class ClienteNovoAPI : APIModel
    {

        public string cliente { get; set; }

        public string codigo { get; set; }

        public string nome { get; set; }

        public string nomefantasia { get; set; }

        /// <summary>
        /// An int rather than a nullable, so it carries 0 when no value is set.
        /// </summary>
        public int qualificacao { get; set; }

        public string identidade { get; set; }

        public string documento { get; set; }

        public string orgaoemissor { get; set; }

        public string inscricaoestadual { get; set; }

        public string inscricaomunicipal { get; set; }

        public string email { get; set; }

        public string observacao { get; set; }

        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }

        public EnderecoAPI enderecoprincipal { get; set; }

        public EnderecoAPI enderecoentrega { get; set; }

        public EnderecoAPI enderecocobranca { get; set; }

        public String mensagem_de_alerta { get; set; }
        public string confirmacao_email { get; set; }
        public string tiponegocio { get; set; }

        /// <summary>
        /// Nullable, so a client without a birth date is sent as null.
        /// </summary>
        public DateTime? nascimento { get; set; }
        
    }

}
