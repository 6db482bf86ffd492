/*
 * Maps rows of the vw_painelrota view for a list of route entries. Each row carries the trip,
 * driver, plate, order, client, patient, product and address as ready-made display strings. Every
 * displayed column is also filterable. Only data declares a data type (DateTime); the other
 * columns declare none.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Read-only panel over the route view, newest first by date.
    /// </summary>
    [YodaViewOrderByAttribute("Por Criação", new string[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [Table("vw_painelrota", Schema = "servicos")]
    public class PainelRotaEntity : YodaEntity
    {
        // Key of the view row; it has no display attribute, so the list does not show it.
        [Key]
        public Guid id { get; set; }

        // Nullable, so a row without a date loads as null instead of DateTime.MinValue.
        [YodaViewDisplay("Data e Hora", DataType = YodaDataType.DateTime)]
        [YodaViewFiltered("")]
        public DateTime? data { get; set; }

        [YodaViewDisplay("Turno")]
        [YodaViewFiltered("")]
        public string periodo { get; set; }

        // Text, not a Boolean, so the list shows whatever value the view returns for it.
        [YodaViewDisplay("Em viagem")]
        [YodaViewFiltered("")]
        public string em_viagem { get; set; }

        [YodaViewDisplay("Viagem")]
        [YodaViewFiltered("")]
        public string viagem { get; set; }

        [YodaViewDisplay("Motorista")]
        [YodaViewFiltered("")]
        public string motorista { get; set; }

        [YodaViewDisplay("Placa")]
        [YodaViewFiltered("")]
        public string placa { get; set; }

        [YodaViewDisplay("OS")]
        [YodaViewFiltered("")]
        public string os { get; set; }

        [YodaViewDisplay("Categoria")]
        [YodaViewFiltered("")]
        public string servico { get; set; }

        [YodaViewDisplay("Cliente")]
        [YodaViewFiltered("")]
        public string cliente { get; set; }

        [YodaViewDisplay("Paciente")]
        [YodaViewFiltered("")]
        public string paciente { get; set; }

        [YodaViewDisplay("Produto")]
        [YodaViewFiltered("")]
        public string produto { get; set; }

        [YodaViewDisplay("Num. Série")]
        [YodaViewFiltered("")]
        public string numero_serie { get; set; }

        [YodaViewDisplay("Município")]
        [YodaViewFiltered("")]
        public string municipio { get; set; }

        [YodaViewDisplay("Endereço")]
        [YodaViewFiltered("")]
        public string enderecocompleto { get; set; }

        [YodaViewDisplay("Obs.")]
        [YodaViewFiltered("")]
        public string observacao { get; set; }

        [YodaViewDisplay("Estab.")]
        [YodaViewFiltered("")]
        public string estabelecimento { get; set; }
        // Not displayed; kept for filtering rows by establishment.
        public Guid estabelecimento_id { get; set; }
        // Empty constructor: unlike the order entities, no field gets a default value here.
        public PainelRotaEntity() { }
    }
}
