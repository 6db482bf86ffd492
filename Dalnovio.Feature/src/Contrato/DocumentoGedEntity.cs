/*
 * Maps a stored document record: its name, version, file identifier, MIME type, owner's tax id and
 * trade name, tenant, and the raw file content. It has no list ordering and no converters, so it
 * is only read or written directly as an entity.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("documentosged", Schema = "ns")]
    public class DocumentoGedEntity : YodaEntity
    {
        [Key]
        public Guid documentoged { get; set; }

        public DateTime data { get; set; }

        public DateTime created_at { get; set; }

        public DateTime lastupdate { get; set; }

        public string nome { get; set; }

        public int versao { get; set; }

        public string uuidarquivo { get; set; }

        public string mimetype { get; set; }

        public string cpfcnpj { get; set; }

        public string nomefantasiaempresa { get; set; }

        public string tenant { get; set; }

        public string created_by { get; set; }

        /// <summary>
        /// Carries the whole file as bytes, so each instance holds the full content in memory.
        /// </summary>
        public byte[] documento { get; set; }
    }
}
