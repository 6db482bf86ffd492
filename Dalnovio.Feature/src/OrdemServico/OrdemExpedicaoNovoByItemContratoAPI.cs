/*
 * Model tagged "estoque", not "servicos", with the same five properties, names and types as the
 * model tagged "api_gerar_ra_porOS".
 */
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("estoque", "api_gerar_ra_por_itens_contratos")]
    public class OrdemExpedicaoNovoByItemContratoAPI : Dalnovio.API.APIModel
    {

        public Guid? documento { get; set; }

        public int origem { get; set; }

        public Guid usuario { get; set; }

        public string ordemservicoobjetoservico { get; set; }

        public bool reagendado { get; set; }

    }
}
