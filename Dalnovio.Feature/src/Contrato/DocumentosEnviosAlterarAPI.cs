/*
 * Defines DocumentoEnvioAPI, the base that the add, alter and delete shipment-document models
 * derive from, together with the alter model, which adds nothing to it. Its fields parallel
 * DocumentoRetornoAPI, but every date and time is non-nullable and holds default(DateTime) unless
 * set. It also has datacobranca where the return model has datafimcobranca.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_documentosenvioalterar")]
    public class DocumentosEnviosAlterarAPI : DocumentoEnvioAPI
    {
    }

    public class DocumentoEnvioAPI : APIModel
    {
        public Guid documentoenvio { get; set; }
        public Guid contrato_id { get; set; }
        public DateTime dataenvio { get; set; }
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
        public DateTime datacobranca { get; set; }
        public int codigo { get; set; }
    }
}
