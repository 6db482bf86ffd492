/*
 * Model tagged "servicos", "api_custoOperacionalAlterar" that carries string identifiers, a
 * DateTime reference date, a SituacaoCustoOperacional status and two numeric amounts.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_custoOperacionalAlterar")]
    public class CustoOperacionalAlterarAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string custooperacional { get; set; }

        public string estabelecimento { get; set; }

        public string numero { get; set; }

        public string descricao { get; set; }

        /// <summary>
        /// datareferencia is a non-nullable DateTime, so an unset value holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime datareferencia { get; set; }

        public string ordemservico { get; set; }

        public SituacaoCustoOperacional situacao { get; set; }

        public string objetoservicobase { get; set; }

        public string servicotecnico { get; set; }

        public decimal quantidade { get; set; }

        public double valor { get; set; }
    }
}
