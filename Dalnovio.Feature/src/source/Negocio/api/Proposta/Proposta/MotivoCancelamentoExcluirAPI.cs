/*
 * A data model tagged with APIAttribute "crm"/"api_motivocancelamentoexcluir". It has the same
 * four fields as the Novo and Alterar models; only the attribute name differs.
 */
using System;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.API;

namespace Dalnovio.Feature.source.Negocio.api.Proposta.Proposta
{
    [APIAttribute("crm", "api_motivocancelamentoexcluir")]
    public class MotivoCancelamentoExcluirAPI : APIModel
    {
        public Guid motivocancelamento { get; set; }
        public string descricao { get; set; }
        public string codigo { get; set; }
        public string id_grupoempresarial { get; set; }
    }
}
