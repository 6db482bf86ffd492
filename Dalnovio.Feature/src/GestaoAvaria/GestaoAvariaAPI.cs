/*
 * Request models for the avaria routines in schema locacoes. Each APIAttribute pairs the schema
 * with a routine name, and the four subclasses carry the shared fields of GestaoAvariaAPI, which
 * the GestaoAvariaEntity parsers fill.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.GestaoAvaria
{
    [APIAttribute("locacoes", "api_gestaoavariagerarrps")]
    public class GestaoAvariaGerarRPSAPI : GestaoAvariaAPI
    {

    }


    [APIAttribute("locacoes", "api_gestaoavariaprocessar")]
    public class GestaoAvariaProcessarAPI : GestaoAvariaAPI
    {
    }

    [APIAttribute("locacoes", "api_gestaoavariaalterar")]
    public class GestaoAvariaAlterarAPI : GestaoAvariaAPI
    {

    }
    public class GestaoAvariaAPI : APIModel
    {
        public Guid gestao_avaria { get; set; }

        /// <summary>
        /// Holds the TipoTratamentoCobranca value of the entity, cast to int.
        /// </summary>
        public int tratamento { get; set; }

        public string observacao { get; set; }

        public Guid ordemservico_retirada { get; set; }

        public Guid objetoservicobase { get; set; }

        public Guid contrato { get; set; }

        /// <summary>
        /// Only the processar parser sets this; novo and alterar requests leave it at false.
        /// </summary>
        public bool processado { get; set; }

    }
    [APIAttribute("locacoes", "api_gestaoavarianovo")]
    public class GestaoAvariaNovoAPI : GestaoAvariaAPI
    {
    }
}
