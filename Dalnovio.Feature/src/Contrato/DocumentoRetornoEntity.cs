/*
 * Models a return document of a contract. It mirrors the shipment document, adds an end-of-billing
 * date and a pending flag, and has nullable start and end hours. The creation converter copies
 * codigo and the end-of-billing date. The update converter copies the end-of-billing date but not
 * codigo. None of the converters copies pendencia, efetivado or lastupdate. Deletion sends only
 * the key.
 */
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("documentosretorno", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new string[] { "dataretorno" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class DocumentoRetornoEntity : YodaEntity
    {
        [Key]
        public Guid documentoretorno { get; set; }

        public int codigo { get; set; }

        public Guid contrato_id { get; set; }

        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        public DateTime dataretorno { get; set; }

        // Nullable in the table, but the constructor fills it with today, so only loaded rows can
        // carry null.
        [YodaViewDisplay("Data Fim Cobrança", DataType = YodaDataType.Date)]
        public DateTime? datafimcobranca { get; set; }

        public DateTime lastupdate { get; set; }

        [YodaViewDisplay("Observação")]
        public string observacao { get; set; }

        // Backs the grid text in tem_pendencia.
        public bool pendencia { get; set; }

        public string nota_retorno { get; set; }

        public string conferente_empresa { get; set; }

        public string conferente_cliente { get; set; }

        public string motorista { get; set; }

        public string placa { get; set; }

        public int ajudante_empresa { get; set; }

        public int ajudante_cliente { get; set; }

        public string transportadora { get; set; }

        // Nullable here, unlike the shipment document, so a return may be saved without start or
        // end hours.
        public DateTime? inicio_hora { get; set; }

        public DateTime? termino_hora { get; set; }

        public string uf { get; set; }

        public string municipio_id { get; set; }

        public bool efetivado { get; set; }

        [ForeignKey("municipio_id")]
        public virtual MunicipioEntity Municipio { get; set; }

        // Computed for display only: true shows "Sim" and false shows "Não". It is never stored.
        [NotMapped]
        [YodaViewDisplay("Pendência")]
        public string tem_pendencia => pendencia ? "Sim" : "Não";

        // Defaults the return date and the end of billing to today at midnight, so billing ends on
        // the return day unless it is changed.
        public DocumentoRetornoEntity()
        {
            dataretorno = System.DateTime.Today;
            datafimcobranca = System.DateTime.Today;
        }

        // Copies codigo along with the rest, so the number assigned on the entity is sent on
        // creation.
        public DocumentoRetornoNovoAPI ParserToDocumentoRetornoNovoAPI()
        {
            var api = new DocumentoRetornoNovoAPI();

            api.documentoretorno = documentoretorno;
            api.contrato_id = contrato_id;
            api.dataretorno = dataretorno;
            api.observacao = observacao;
            api.nota_retorno = nota_retorno;
            api.conferente_empresa = conferente_empresa;
            api.conferente_cliente = conferente_cliente;
            api.motorista = motorista;
            api.placa = placa;
            api.ajudante_empresa = ajudante_empresa;
            api.ajudante_cliente = ajudante_cliente;
            api.transportadora = transportadora;
            api.inicio_hora = inicio_hora;
            api.termino_hora = termino_hora;
            api.uf = uf;
            api.municipio_id = municipio_id;
            api.codigo = codigo;
            api.datafimcobranca = datafimcobranca;

            return api;
        }

        public DocumentoRetornoExcluirAPI ParserToDocumentoRetornoExcluirAPI()
        {
            var api = new DocumentoRetornoExcluirAPI();

            api.documentoretorno = this.documentoretorno;

            return api;
        }

		// Same fields as creation except codigo, so the number fixed at creation is not resent.
		public DocumentoRetornoAlterarAPI ParserToDocumentoRetornoAlterarAPI()
		{
			var api = new DocumentoRetornoAlterarAPI();

			api.documentoretorno = documentoretorno;
			api.contrato_id = contrato_id;
			api.dataretorno = dataretorno;
			api.observacao = observacao;
			api.nota_retorno = nota_retorno;
			api.conferente_empresa = conferente_empresa;
			api.conferente_cliente = conferente_cliente;
			api.motorista = motorista;
			api.placa = placa;
			api.ajudante_empresa = ajudante_empresa;
			api.ajudante_cliente = ajudante_cliente;
			api.transportadora = transportadora;
			api.inicio_hora = inicio_hora;
			api.termino_hora = termino_hora;
			api.uf = uf;
			api.municipio_id = municipio_id;
			api.datafimcobranca = datafimcobranca;

			return api;
		}

        // Pads to four digits with leading zeros, for example 42 becomes "0042".
        public string codigo_mascarado()
        {
            return this.codigo.ToString().PadLeft(4, '0');
        }
    }
}
