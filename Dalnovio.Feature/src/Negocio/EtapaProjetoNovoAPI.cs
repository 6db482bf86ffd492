/*
 * Model for creating a project stage. etapaprojeto and documento are non-nullable Guids, so they
 * hold Guid.Empty when left unset.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_etapaprojetonovo")]
    public class EtapaProjetoNovoAPI : APIModel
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
