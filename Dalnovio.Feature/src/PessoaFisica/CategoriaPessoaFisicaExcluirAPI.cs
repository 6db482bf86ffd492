using System;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Esta classe representa o model para efetuar a operação CategoriaPessoaFisicaExcluir na API
    /// </summary>
    [API.APIAttribute("ns", "api_CategoriaPessoafisicaexcluir")]
    public class CategoriaPessoaFisicaExcluirAPI : API.APIModel
    {

        /// <summary>
        /// Only the category identifier is needed for the delete operation.
        /// </summary>
        public Guid categoriapessoafisica { get; set; }

    }
}
