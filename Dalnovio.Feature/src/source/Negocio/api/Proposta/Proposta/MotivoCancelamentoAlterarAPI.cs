/*
 * A data model tagged with APIAttribute "crm"/"api_motivocancelamentoalterar". It carries a Guid
 * id plus codigo, descricao and id_grupoempresarial strings, with no logic of its own.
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
    [APIAttribute("crm", "api_motivocancelamentoalterar")]	
    public class MotivoCancelamentoAlterarAPI : APIModel
    {
        public Guid motivocancelamento { get; set; }
        public string descricao { get; set; }
        public string codigo { get; set; }
        public string id_grupoempresarial { get; set; }
    }
}
