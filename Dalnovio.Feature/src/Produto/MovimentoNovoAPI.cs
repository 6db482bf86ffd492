/*
 * Carries the fields for api_movimentonovo in the servicos group, the same as MovimentoAlterarAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentonovo")]
    public class MovimentoNovoAPI : APIModel
    {
        public string movimento { get; set; }
        /// <summary>
        /// Origin and destination are each given as a localdeestoque and estabelecimento pair.
        /// </summary>
        public string localdeestoque_origem { get; set; }
        public string localdeestoque_destino { get; set; }
        public string estabelecimento_origem { get; set; }
        public string estabelecimento_destino { get; set; }
    }
}
