using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Sends new delivery and billing addresses for an existing deal to
    /// "api_negocio_atualizar_endereco".
    /// </summary>
    [APIAttribute("locacoes", "api_negocio_atualizar_endereco")]
    public class NegocioAtualizarEnderecoAPI : APIModel
    {
        /// <summary>
        /// GUID do documento de tipo negócio
        /// </summary>
        public Guid documento { get; set; }

        /// <summary>
        /// JSON contendo pelo menos as informações de um endereço
        /// </summary>
        public EnderecoAPI enderecoentrega { get; set; }

        /// <summary>
        /// JSON contendo pelo menos as informações de um endereço
        /// </summary>
        public EnderecoAPI enderecocobranca { get; set; }

        /// <summary>
        /// Passed straight to the routine; this model applies no rule of its own to the flag.
        /// </summary>
        public Boolean ignorar_bloqueio_os { get; set; }
    }
}
