/*
 * Fields of a return document, with no APIAttribute of its own: the return-document and contract
 * ids, a return date, people and vehicle strings, helper counts for company and client, location,
 * and a numeric code. Unlike DocumentoEnvioAPI, inicio_hora, termino_hora and datafimcobranca are
 * nullable, so a request may leave them empty.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    public class DocumentoRetornoAPI : APIModel
    {
        public Guid documentoretorno { get; set; }
        public Guid contrato_id { get; set; }
        public DateTime dataretorno { get; set; }
        public string observacao { get; set; }
        public string nota_retorno { get; set; }
        public string conferente_empresa { get; set; }
        public string conferente_cliente { get; set; }
        public string motorista { get; set; }
        public string placa { get; set; }
        public int ajudante_empresa { get; set; }
        public int ajudante_cliente { get; set; }
        public string transportadora { get; set; }
        public DateTime? inicio_hora { get; set; }
        public DateTime? termino_hora { get; set; }
        public string uf { get; set; }
        public string municipio_id { get; set; }
        public int codigo { get; set; }
        public DateTime? datafimcobranca { get; set; }
    }
}
