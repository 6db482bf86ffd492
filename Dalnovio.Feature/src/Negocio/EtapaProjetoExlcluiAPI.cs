/*
 * Model for the stage-removal call named in its APIAttribute. It has the same seven properties as
 * the insert and change models, and only etapapai_id may be null.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_etapaprojetoexclui")]
    public class EtapaProjetoExlcluiAPI : APIModel
    {
        public Guid etapaprojeto { get; set; }
        public string descricao { get; set; }
        public string valor { get; set; }
        public int ordem { get; set; }
        public Guid documento { get; set; }
        public Guid? etapapai_id { get; set; }
        public string titulo { get; set; }

    }
}
