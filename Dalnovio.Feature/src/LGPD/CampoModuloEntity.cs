/*
 * Maps a read-only view in the ns schema giving, per module and field, the data type, whether the
 * field's colours change and the colour values to use.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.LGPD
{
    [Table("vw_api_lgpd_campos_modulos", Schema = "ns")]
    internal class CampoModuloEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public ModuloEnum modulo { get; set; }
        public CampoEnum campo { get; set; }
        public TipoDadoEnum tipo { get; set; }
        public bool alteracor { get; set; }
        /// <summary>
        /// Column attributes map the underscored view columns onto these property names, and each
        /// colour is held as an int.
        /// </summary>
        [Column("cor_fundo")]
        public int corfundo { get; set; }
        [Column("cor_texto")]
        public int cortexto { get; set; }
        [Column("cor_borda")]
        public int corborda { get; set; }
    }
}
