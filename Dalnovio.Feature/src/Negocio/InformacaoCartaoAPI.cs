/*
 * Groups card details and has no APIAttribute; TituloAlterarAPI nests it in its informacaocartao
 * property.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    public class InformacaoCartaoAPI : APIModel
    {

        public int tipooperacao { get; set; }

        public string bandeira { get; set; }

        public string operadora { get; set; }

        public string meioeletronico { get; set; }

    }
}
