/*
 * API model tagged for api_tabeladeprecocategoriaexcluir; it carries the same four fields as the
 * category change and creation models.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategoriaexcluir")]
    public class TabelaDePrecoCategoriaExcluirAPI :  APIModel
    {
        public Guid tabeladepreco { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }
    }
}
