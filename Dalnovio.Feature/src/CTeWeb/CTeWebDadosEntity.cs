/*
 * Read model for CTe generation, mapped by the Table attribute to the view vw_consultar_dados_cte
 * in the locacoes schema and keyed by chave_registro. CTeWebController filters rows by
 * ordemservico, codigo_sinal and, for a single NFe, id_docfis. It then validates numero_cte,
 * valor, numero_serie and chave_nfe before returning the row. demaisChaves is not mapped, so it is
 * never filled from the view.
 */
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.CTeWeb
{
    [Table("vw_consultar_dados_cte", Schema = "locacoes")]
    public class CTeWebDadosEntity : YodaEntity
    {
        public CTeWebDadosEntity()
        {
            // Starting with an empty list lets callers add keys without a null check.
            demaisChaves = new List<string>();
        }
        [Key]
        public Guid chave_registro { get; set; }
        public Guid ordemservicoobjetoservico { get; set; }
        public Guid ordemservico { get; set; }
        public int codigo_sinal { get; set; }
        /// <summary>
        /// A non-empty value means a CTe was already issued, and the controller refuses the row.
        /// </summary>
        public string numero_cte { get; set; }
        public string numero { get; set; }
        public string numero_externo { get; set; }
        public string emissao { get; set; }
        public Guid estabelecimento { get; set; }
        public Guid emitente { get; set; }
        public Guid remetente { get; set; }
        public Guid destinatario { get; set; }
        public Guid tomador { get; set; }
        public string tipo_tomador { get; set; }
        public string icms_modalidade { get; set; }
        public Guid? id_serie { get; set; }
        /// <summary>
        /// Nullable, and a null series makes ConsultarDadosCTe fail.
        /// </summary>
        public int? numero_serie { get; set; }
        public string cfop { get; set; }
        public string sinal { get; set; }
        public string modalidade_frete { get; set; }
        /// <summary>
        /// Freight value, and zero makes both controller methods fail.
        /// </summary>
        public decimal valor { get; set; }
        public string pedagio { get; set; }
        public string crt { get; set; }
        public string tipo_transporte { get; set; }
        public string municipio_inicio_ibge { get; set; }
        public string municipio_fim_ibge { get; set; }
        public int tenant { get; set; }
        public decimal carga_valor_total { get; set; }
        /// <summary>
        /// Must be non-empty for ConsultarDadosCTe to succeed.
        /// </summary>
        public string chave_nfe { get; set; }
        public string carga_produto_predominante { get; set; }
        public string registro_veiculo { get; set; }
        public Guid? df_endereco_entrega { get; set; }
        public Guid? df_endereco_retirada { get; set; }
        /// <summary>
        /// Nullable link to a fiscal document, used by ConsultarDadosCTePorDocFis to pick one NFe's
        /// row.
        /// </summary>
        public Guid? id_docfis { get; set; }
        public Guid forma_pagamento { get; set; }
        public Guid conta { get; set; }
        public int percentual_parcela { get; set; }
        public int numero_parcela { get; set; }
        public decimal aliquota_icms { get; set; }
        public string nota_numero { get; set; }
        public string ativos { get; set; }
        public decimal quantidade_itens_nota { get; set; }
        [NotMapped]
        public List<string> demaisChaves { get; set; }

    }
}
