/*
 * Request models for the avaria item routines in schema locacoes; novo and alterar inherit the
 * full field set of GestaoAvariaItemAPI, and GestaoAvariaItemEntity fills each one.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.GestaoAvaria
{
    public class GestaoAvariaItemAPI : APIModel
    {
        public Guid gestao_avaria_item { get; set; }

        public Guid gestao_avaria { get; set; }

        public Guid itemfaturamento { get; set; }

        public decimal quantidade { get; set; }

        public decimal valor_unitario { get; set; }

    }

    /// <summary>
    /// Derives from APIModel directly, so an exclusion sends only the item key.
    /// </summary>
    [APIAttribute("locacoes", "api_gestaoavariaitemexcluir")]
    public class GestaoAvariaItemExcluirAPI : APIModel
    {
        public Guid gestao_avaria_item { get; set; }
    }

    [APIAttribute("locacoes", "api_gestaoavariaitemalterar")]
    public class GestaoAvariaItemAlterarAPI : GestaoAvariaItemAPI
    {
    }

    [APIAttribute("locacoes", "api_gestaoavariaitemnovo")]
    public class GestaoAvariaItemNovoAPI : GestaoAvariaItemAPI
    {
    }
}
