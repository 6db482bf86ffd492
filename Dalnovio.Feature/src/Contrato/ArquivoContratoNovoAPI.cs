/*
 * Request model for api_arquivocontratonovo that carries a contract id, a file name and the file's
 * raw bytes.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_arquivocontratonovo")]
    public class ArquivoContratoNovoAPI : APIModel
    {
        public Guid contrato_id { get; set; }
        public string nome_arquivo { get; set; }
        public byte[] dados { get; set; }
    }
}
