/*
 * Holds an image's bytes and description in locacoes.imagens_complementos and builds create and
 * delete payloads for it. The business id is not stored, so a caller must set it before building a
 * payload. Neither payload includes imagem_complemento_id.
 */
using Dalnovio.Feature.source.Negocio.api.ImagemComplemento;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("imagens_complementos", Schema = "locacoes")]
    public class ImagemComplementoEntity : YodaEntity
    {
        [Key]
        public Guid imagem_complemento_id { get; set; }
        public String descricao { get; set; }
        public byte[] dados { get; set; }
        /// <summary>
        /// This value is not persisted, so it stays empty on loaded rows until set, and both
        /// parsers send it.
        /// </summary>
        [NotMapped]
        public Guid negocio_id { get; set; }

        public ImagemComplementoNovoAPI ParserToImagemComplementoNovoAPI()
        {
            ImagemComplementoNovoAPI ImagemComplementoNovoAPIitem = new ImagemComplementoNovoAPI();
            ImagemComplementoNovoAPIitem.negocio_id = negocio_id;
            ImagemComplementoNovoAPIitem.descricao = descricao;
            ImagemComplementoNovoAPIitem.dados = dados;

            return ImagemComplementoNovoAPIitem;
        }

        /// <summary>
        /// The delete payload identifies the target only by negocio_id, without the image key.
        /// </summary>
        public ImagemComplementoExcluirAPI ParserToImagemComplementoExcluirAPI()
        {
            ImagemComplementoExcluirAPI ImagemComplementoExcluirAPIitem = new ImagemComplementoExcluirAPI();
            ImagemComplementoExcluirAPIitem.negocio_id = negocio_id;
            return ImagemComplementoExcluirAPIitem;
        }
    }
}
