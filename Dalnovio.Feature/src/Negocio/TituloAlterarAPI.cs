/*
 * Changes a Titulo record identified by the string id: its vencimento, id_formapagamento and card
 * data. informacaocartao nests an InformacaoCartaoAPI that is null unless assigned.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("financas", "api_tituloalterar_locacao")]
    public class TituloAlterarAPI : APIModel
    {
        public string id { get; set; }

        public DateTime vencimento { get; set; }

        public string id_formapagamento { get; set; }

        /// <summary>
        /// Informações dos dados dos cartões de crédito
        /// </summary>
        public InformacaoCartaoAPI informacaocartao { get; set; }

        public double valortarifacartao { get; set; }

        public string autorizacaocartao { get; set; }

        public string documentocartao { get; set; }
    }
}
