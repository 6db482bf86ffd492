using System;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Esta classe representa o model para efetuar a operação CategoriaPessoaFisicaAlterar na API
    /// </summary>
    [API.APIAttribute("ns", "api_CategoriaPessoafisicaalterar")]
    public class CategoriaPessoaFisicaAlterarAPI : API.APIModel
    {

        /// <summary>
        /// Identifies the category to change; codigo and descricao carry its values.
        /// </summary>
        public Guid categoriapessoafisica { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }

    }
}
