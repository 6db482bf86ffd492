/*
 * Data model tagged by the API attribute with locacoes and api_imagemcomplementonovo, holding a
 * negocio_id, a description and raw bytes in dados.
 */
using Dalnovio.API;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace Dalnovio.Feature.source.Negocio.api.ImagemComplemento
{
    [API("locacoes", "api_imagemcomplementonovo")]
    public class ImagemComplementoNovoAPI : APIModel
    {
        public Guid negocio_id { get; set; }
        public string descricao { get; set; }
        public byte[] dados { get; set; }
    }
}
