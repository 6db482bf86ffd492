/*
 * Carries a file's name and its raw bytes in dados, keyed by negocio_id, labeled "locacoes" /
 * "api_arquivopropostanovo".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_arquivopropostanovo")]
    public class ArquivoPropostaNovoAPI : APIModel
    {

        public System.Guid negocio_id { get; set; }

        public string nome_arquivo { get; set; }

        public byte[] dados { get; set; }
    }
}
