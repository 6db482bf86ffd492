/*
 * Holds the settings used to create a business area, labeled "servicos" / "api_AreaNegocioNovo".
 * Its properties up to layout_os_retirada match AreaNegocioAlterarAPI in name and type. It then
 * adds id_grupoempresarial and ends with id_templatedefault and layout_fatura_locacao, so it
 * covers fewer settings than the change model.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioNovo")]
    public class AreaNegocioNovoAPI : APIModel
    {
        public string areanegocio { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_operacao_pv { get; set; }

        public bool gerarcontratoautorizado { get; set; }

        public bool tornarcampodescricaoobrigatorio { get; set; }

        public bool exigirresponsavellegal { get; set; }

        public string modelocontrato { get; set; }

        public string id_tabela_de_preco { get; set; }

        public bool utilizapaciente { get; set; }

        public bool complementacontrato { get; set; }

        public bool processa_primeira_renovacao { get; set; }

        public string id_operacao_os { get; set; }

        public string id_tabela_de_preco_entrega { get; set; }

        public string rateiopadrao { get; set; }

        public string id_operacao_retorno { get; set; }

        public string formapagamentoservicosrecorrentes { get; set; }

        public bool processa_primeira_locacao { get; set; }

        public Nullable<int> layout_os_saida { get; set; }

        public Nullable<int> layout_os_retirada { get; set; }

        /// <summary>
        /// This property exists only here and not on AreaNegocioAlterarAPI, so the change model has
        /// no property that can carry it.
        /// </summary>
        public string id_grupoempresarial { get; set; }

        public string id_templatedefault { get; set; }

        public Nullable<int> layout_fatura_locacao { get; set; }
    }
}
