/*
 * Maps a version row of crm.negociosversoes, linked to a deal by documento_id, and builds the
 * payload that creates a new version from its number, description and two addresses.
 */
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("negociosversoes", Schema = "crm")]
    [YodaViewOrderBy("Por Número", new string[] { "numero" },YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class NegocioVersaoEntity : YodaEntity
    {
        [Key]
        public Guid negocioversao { get; set; }
        public Guid documento_id { get; set; }
        [YodaViewDisplay("Número")]
        public string numero { get; set; }
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        // Not stored in the table; the caller supplies both addresses, and the parser converts
        // them for the payload.
        [NotMapped]
        public EnderecoEntity EnderecoEntrega { get; set; }

        [NotMapped]
        public EnderecoEntity EnderecoCobranca { get; set; }

        public NegocioVersaoNovoAPI ParserToNegocioVersaoNovoAPI()
        {
            NegocioVersaoNovoAPI entity = new NegocioVersaoNovoAPI();
           
            entity.documento_id = this.documento_id;
            entity.numero = this.numero;
            entity.descricao = this.descricao;
            // The payload key is a default-constructed Guid, not this row's negocioversao.
            entity.negocioversao = new Guid();
            entity.enderecocobranca = this.EnderecoCobranca.ParserToEnderecoAPI();
            entity.enderecoentrega = this.EnderecoEntrega.ParserToEnderecoAPI();
            return entity;
        }
    }
}
