/*
 * Models a shipment document of a contract: dates, delivery crew, vehicle, carrier and destination
 * city. Creation, update and deletion each get their own converter. The creation and update
 * converters copy nearly the same set of fields. Neither copies lastupdate or envio_efetivado, and
 * only the creation one copies codigo. Deletion needs just the key.
 */
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("documentosenvio", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new string[] { "dataenvio" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class DocumentoEnvioEntity : YodaEntity
    {
        [Key]
        public Guid documentoenvio { get; set; }

        // Sequential number shown through codigo_mascarado.
        public int codigo { get; set; }

        // Owning contract; every payload except the deletion one sends it.
        public Guid contrato_id { get; set; }

        [YodaViewDisplay("Data Envio", DataType = YodaDataType.Date)]
        public DateTime dataenvio { get; set; }

       [YodaViewDisplay("Data Cobranca", DataType = YodaDataType.Date)]
        public DateTime datacobranca { get; set; }

        public DateTime lastupdate { get; set; }

        [YodaViewDisplay("Observação")]
        public string observacao { get; set; }

        public string nota_remessa { get; set; }

        public string conferente_cliente { get; set; }

        public string conferente_empresa { get; set; }

        public string motorista { get; set; }

        public string placa { get; set; }

        public int ajudante_empresa { get; set; }

        public int ajudante_cliente { get; set; }

        public string transportadora { get; set; }

        public DateTime inicio_hora { get; set; }

        public DateTime termino_hora { get; set; }

        public string uf { get; set; }

        public string municipio_id { get; set; }

        // Navigation resolved through the string municipio_id, so it is only populated when
        // municipio_id matches a municipality key.
        [ForeignKey("municipio_id")]
        public virtual MunicipioEntity Municipio { get; set; }

        // Not copied by any converter here, so it can only change outside these payloads.
        public bool envio_efetivado { get; set; }

        // Both dates start at today with a zero time part, so a new document defaults to shipping
        // and billing from the day it is created.
        public DocumentoEnvioEntity()
        {
            dataenvio = System.DateTime.Today;
            datacobranca = System.DateTime.Today;
        }

        // Copies every editable field, codigo included, so the number set on the entity goes with
        // the new record.
        public DocumentoEnvioNovoAPI ParserToDocumentoEnvioNovoAPI()
        {
            var api = new DocumentoEnvioNovoAPI();

            api.documentoenvio = this.documentoenvio;
            api.contrato_id = this.contrato_id;
            api.dataenvio = this.dataenvio;
            api.datacobranca = this.datacobranca;
            api.observacao = this.observacao;
            api.nota_remessa = this.nota_remessa;
            api.conferente_cliente = this.conferente_cliente;
            api.conferente_empresa = this.conferente_empresa;
            api.motorista = this.motorista;
            api.placa = this.placa;
            api.ajudante_empresa = this.ajudante_empresa;
            api.ajudante_cliente = this.ajudante_cliente;
            api.transportadora = this.transportadora;
            api.inicio_hora = this.inicio_hora;
            api.termino_hora = this.termino_hora;
            api.uf = this.uf;
            api.municipio_id = this.municipio_id;
            api.codigo = this.codigo;
            return api;
        }

		// Same copy as the creation converter minus codigo, so an update cannot renumber an
		// existing document.
		public DocumentosEnviosAlterarAPI ParserToDocumentosEnviosAlterarAPI()
		{
			var api = new DocumentosEnviosAlterarAPI();

			api.documentoenvio = this.documentoenvio;
			api.contrato_id = this.contrato_id;
			api.dataenvio = this.dataenvio;
			api.datacobranca = this.datacobranca;
			api.observacao = this.observacao;
			api.nota_remessa = this.nota_remessa;
			api.conferente_cliente = this.conferente_cliente;
			api.conferente_empresa = this.conferente_empresa;
			api.motorista = this.motorista;
			api.placa = this.placa;
			api.ajudante_empresa = this.ajudante_empresa;
			api.ajudante_cliente = this.ajudante_cliente;
			api.transportadora = this.transportadora;
			api.inicio_hora = this.inicio_hora;
			api.termino_hora = this.termino_hora;
			api.uf = this.uf;
			api.municipio_id = this.municipio_id;

			return api;
		}

        // Deletion is identified by the primary key alone.
        public DocumentoEnvioExcluirAPI ParserToDocumentosEnviosExcluirAPI()
        {
            var api = new DocumentoEnvioExcluirAPI();

            api.documentoenvio = this.documentoenvio;

            return api;
        }

        // Left-pads the number with zeros to four characters: 7 becomes "0007" and 123 becomes
        // "0123". Longer numbers such as 12345 stay as they are.
        public string codigo_mascarado()
        {
            return this.codigo.ToString().PadLeft(4, '0');
        }

    }
}
