/*
 * Carries the fields for api_componentenovo in the servicos group, matching ComponenteAlterarAPI,
 * with Guid keys instead of strings.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_componentenovo")]
    public class ComponenteNovoAPI : APIModel
    {
        public Guid componente { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// catalogooferta and id_item are nullable and may be null, while the other Guid keys
        /// always hold a value.
        /// </summary>
        public Guid? catalogooferta { get; set; }
        public Guid grupodecomponente { get; set; }
        public Guid id_grupoempresarial { get; set; }
        public Guid? id_item { get; set; }
    }
}
