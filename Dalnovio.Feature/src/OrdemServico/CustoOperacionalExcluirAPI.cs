/*
 * Model tagged "servicos", "api_custooperacionalexcluir" that carries only the cost record key, as
 * a string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_custooperacionalexcluir")]
    public class CustoOperacionalExcluirAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string custooperacional { get; set; }

    }
}
