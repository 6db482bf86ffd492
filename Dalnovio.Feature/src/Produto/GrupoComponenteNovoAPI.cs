/*
 * Carries the fields for api_grupodecomponentenovo in the servicos group, the same as the alter
 * model, with Guid keys.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_grupodecomponentenovo")]
    public class GrupoComponenteNovoAPI : APIModel
    {
        public Guid grupodecomponente { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public Guid id_grupoempresarial { get; set; }
    }
}
