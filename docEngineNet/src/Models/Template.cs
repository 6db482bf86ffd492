/*
 * Holds one row of the page-master table as TemplateRepository loads it, with the raw content
 * bytes in Stream.
 */
using System;

namespace docEngineNet.Models
{
    public class Template
    {
        public Guid Id { get; set; }

        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public byte[] Stream { get; set; }

        public Guid IdCatalogo { get; set; }

        public Guid IdGrupoEmpresarial { get; set; }
    }
}
