/*
 * Holds the data for a client update request. ClienteController.Update builds it through
 * ParserToClienteAlterarAPI and passes it to APIController.ExecuteAPI. Its properties are the same
 * as those of ClienteNovoAPI and ClienteGerarPessoaFisicaAPI, and only the attribute names differ.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_clientealterar_v2")]
    public class ClienteAlterarAPI : APIModel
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
        /// Nullable, so a client with no birth date goes out as null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? nascimento { get; set; }
    }

}
