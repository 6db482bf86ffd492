/*
 * Request body for CTe creation, serialized by Newtonsoft in ApiClient.PostJson, so each property
 * name is sent as written as the JSON key.
 */
using System.Collections.Generic;

namespace Dalnovio.Common.Utils.source.Http.CTe.Requests
{
    /// <summary>
    /// Unset strings and lists are sent as JSON null and unset numbers as 0; tenant is always
    /// replaced by CTeWebClient.GerarCTe.
    /// </summary>
    public class GerarCTeRequest
    {
        public string numero { get; set; }
        public string numero_externo { get; set; }
        /// <summary>
        /// Dates such as this are plain strings, so their format is whatever the caller writes.
        /// </summary>
        public string emissao { get; set; }
        public string estabelecimento { get; set; }
        public string emitente { get; set; }
        public string remetente { get; set; }
        public string destinatario { get; set; }
        public string tomador { get; set; }
        public string tipo_tomador { get; set; }
        public string icms_modalidade { get; set; } 
        public int serie { get; set; }
        public string cfop { get; set; }
        public string sinal { get; set; }
        public string modalidade_frete { get; set; }
        /// <summary>
        /// valor and carga_valor_total are decimal, so amounts avoid binary floating-point
        /// rounding.
        /// </summary>
        public decimal valor { get; set; }
        public string pedagio { get; set; }
        public string crt { get; set; }
        public string tipo_transporte { get; set; }
        public string municipio_inicio_ibge { get; set; }
        public string municipio_fim_ibge { get; set; }
        public int tenant { get; set; }
        public decimal carga_valor_total { get; set; }
        public string carga_produto_predominante { get; set; }
        public string registro_veiculo { get; set; }
        public string df_endereco_entrega { get; set; }
        public string df_endereco_retirada { get; set; }

        // ICMS
        public decimal icms_base_calculo { get; set; }
        public decimal icms_aliquota { get; set; }
        public decimal icms_valor { get; set; }

        // IBS/CBS
        public decimal ibs_cbs_base_calculo { get; set; }        
        public decimal ibs_uf_valor { get; set; }        
        public decimal ibs_municipio_valor { get; set; }        
        public decimal ibs_valor_total { get; set; }        
        public string ibs_cbs_cst { get; set; }        
        public string ibs_cbs_classificacao_tributaria { get; set; }        
        public decimal ibs_uf_percentual { get; set; }        
        public decimal ibs_municipio_percentual { get; set; }        
        public decimal ibs_uf_percentual_aliquota_efetiva { get; set; }        
        public decimal ibs_municipio_percentual_aliquota_efetiva { get; set; }        
        public decimal cbs_valor_total { get; set; }        
        public decimal cbs_percentual { get; set; }        
        public decimal cbs_percentual_aliquota_efetiva { get; set; }

        /// <summary>
        /// The nested lists serialize as JSON arrays of the classes below; a null list is sent as
        /// null, not as an empty array.
        /// </summary>
        public List<Cobranca> cobrancas { get; set; }
        public List<Carga> cargas { get; set; }
        public List<NFe> nfes { get; set; }
    }

    /// <summary>
    /// A payment entry with its own list of installments.
    /// </summary>
    public class Cobranca
    {
        public string forma_pagamento { get; set; }
        public string conta { get; set; }
        public decimal valor { get; set; }
        public List<Parcela> parcelas { get; set; }
    }

    public class Parcela
    {
        public decimal valor { get; set; }
        /// <summary>
        /// percentual is a string, unlike valor, so the caller decides its text form.
        /// </summary>
        public string percentual { get; set; }
        public string numero { get; set; }
        public string vencimento { get; set; }
        public string competencia { get; set; }
        public int intervalo { get; set; }
    }

    /// <summary>
    /// A cargo line; quantidade is an integer, so fractional quantities cannot be expressed.
    /// </summary>
    public class Carga
    {
        public string tipo_unidade { get; set; }
        public string tipo_medida { get; set; }
        public int quantidade { get; set; }
    }

    public class NFe
    {
        /// <summary>
        /// Only the key string is sent for each NFe.
        /// </summary>
        public string chave { get; set; }
    }
}
