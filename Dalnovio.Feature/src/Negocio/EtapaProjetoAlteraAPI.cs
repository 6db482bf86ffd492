/*
 * Model for changing a project stage through the call named in its APIAttribute. It carries the
 * stage id, its document, order and title, plus an optional parent stage.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_etapaprojetoaltera")]
    public class EtapaProjetoAlteraAPI : APIModel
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
