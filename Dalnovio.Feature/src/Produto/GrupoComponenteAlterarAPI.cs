/*
 * Carries the fields for api_grupodecomponentealterar in the servicos group, the same as
 * GrupoComponenteNovoAPI, with Guid keys.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_grupodecomponentealterar")]
    public class GrupoComponenteAlterarAPI : APIModel
    {
        public Guid grupodecomponente { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public Guid id_grupoempresarial { get; set; }
    }
}
