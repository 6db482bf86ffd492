using System;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Esta classe representa o model para efetuar a operação PessoaFisicaExcluir na API
    /// </summary>
    [API.APIAttribute("ns", "api_pessoafisicaexcluir")]
    public class PessoaFisicaExcluirAPI : API.APIModel
    {

        /// <summary>
        /// Only the person's identifier is needed for the delete operation.
        /// </summary>
        public Guid pessoafisica { get; set; }

    }
}
