/*
 * Reads contract items from the financas.vw_itemcontrato_locacao view, ordered by codigo, with
 * their value, suspension data, billing links and equipment serial number. Several flags are
 * NotMapped and start false. Callers fill numero_encerramento, prestes_a_cancelar,
 * possui_encerramento and possui_retirada_troca_aberta after loading. passivel_de_encerramento
 * then combines those flags with the loaded cancelado and numero_serie to decide whether the item
 * can be closed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_itemcontrato_locacao", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ItemContratoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid itemcontrato { get; set; }
        public Guid contrato { get; set; }
        [YodaViewFiltered("")]
        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        public string codigo { get; set; }
        [YodaViewFiltered("")]
        [YodaViewDisplay("Contrato Origem")]
        public string contrato_complementado_codigo { get; set; }
        [YodaViewFiltered("")]
        [YodaViewDisplay("Cliente Origem")]
        public string contrato_complementado_participante { get; set; }
        // The cancelado column is shown under the label Finalizado?, so a cancelled item appears
        // as finished in lists.
        [YodaViewFiltered("")]
        [YodaViewDisplay("Finalizado?", DataType=YodaDataType.Boolean)]
        public bool cancelado { get; set; }
        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric, MinWidth = 80)]
        public decimal valor { get; set; }
        [YodaViewDisplay("Em Finalização?", DataType = YodaDataType.Boolean)]
        public bool emfinalizacao { get; set; }
        public Nullable<Guid> objetoservico_id { get; set; }
        [YodaViewDisplay("Código Equipamento")]
        public string ativocodigo { get; set; }
        [YodaViewFiltered("")]
        [YodaViewDisplay("Número Série")]
        public string numero_serie { get; set; }
        public byte tiposuspensao { get; set; }
        public DateTime ultimadataprocessamento { get; set; }
        public DateTime? datasuspensao { get; set; }
        // produto, itemfaturamento and id_item_faturamento are nullable Guids, so each link may be
        // absent for a given item, as objetoservico_id may be.
        public Nullable<Guid> produto { get; set; }
        public Nullable<Guid> itemfaturamento { get; set; }
        public Nullable<Guid> id_item_faturamento { get; set; }
        [YodaViewDisplay("Liberada entrega parcial?", DataType = YodaDataType.Boolean)]
        public bool liberada_entrega_parcial { get; set; }
        [YodaViewDisplay("Possui montagem", DataType = YodaDataType.Boolean)]
        public bool possui_montagem { get; set; }
        [ForeignKey("contrato")]
        public virtual ContratoEntity Contrato { get; set; }

        // valor_frete is NotMapped, so it is not read from the view and stays zero unless a caller
        // sets it.
        [NotMapped]
        public decimal valor_frete { get; set; }
        public DateTime? data_previsao_locacao { get; set; }
        public Guid? expedicao_locacao { get; set; }
        
        /// <summary>
        /// Propriedade auxiliar com o número do encerramento do item.
        /// </summary>
        [NotMapped]
        [YodaViewDisplay("Encerramento")]
        public string numero_encerramento { get; set; }
        
        /// <summary>
        /// Campo auxiliar que serve para indicar se um item foi adicionado para cancelamento
        /// </summary>
        [NotMapped]
        public bool prestes_a_cancelar { get; set; }

        /// <summary>
        /// Propriedade auxiliar usada para saber se o item possui encerramento.
        /// </summary>
        [NotMapped]
        public bool possui_encerramento { get; set; }

        /// <summary>
        /// Indica se este item está em ocorrências de retirada/trocado aberta
        /// </summary>
        [NotMapped]
        public bool possui_retirada_troca_aberta { get; set; }

        /// <summary>
        /// Indica se o item possui um número de série registrado.
        /// </summary>
        [NotMapped]
        public bool possui_equipamento_vinculado => (this.numero_serie ?? string.Empty) != string.Empty;

        /// <summary>
        /// Diz se um item está passível de encerramento
        /// </summary>
        [NotMapped]
        public bool passivel_de_encerramento
        {
            // The value is computed on every read from the current property values, so it changes
            // as soon as a caller sets one of the unmapped flags.
            get
            {
                // All five conditions must hold: a serial number must be present, and the item
                // must not be cancelled, queued for cancellation, already closed or in an open
                // removal/exchange occurrence. For example, an item with numero_serie "A1" whose
                // only true flag is possui_encerramento yields false. A null or "" serial yields
                // false whatever the flags are, while a serial made only of spaces still counts as
                // present.
                return (this.possui_equipamento_vinculado &&
                    !this.cancelado &&
                    !this.prestes_a_cancelar &&
                    !this.possui_encerramento &&
                    !this.possui_retirada_troca_aberta);
            }
        }
    }
}
