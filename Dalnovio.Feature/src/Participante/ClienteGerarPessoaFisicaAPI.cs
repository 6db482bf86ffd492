/*
 * Holds the data ClienteController.GerarPaciente sends to generate a natural person from a client.
 * It is built by ParserToClienteGerarPessoaFisicaAPI and run through APIController.ExecuteAPI. Its
 * properties are the same as those of ClienteNovoAPI and ClienteAlterarAPI, and only the attribute
 * names differ.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_clientegerapessoafisica")]
    public class ClienteGerarPessoaFisicaAPI : APIModel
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
        /// Nullable, so a missing birth date is sent as null.
        /// </summary>
        public DateTime? nascimento { get; set; }
    }

}
