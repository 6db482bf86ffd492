// Stand-in for the EFD-Reinf web services (remote government services, not reachable here):
// receives batches, gives each event a protocol and a receipt and keeps it; a period's closing
// event (R-2099) is the key of the consolidated query, which totals that period from the events
// held.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using static EsocialReinf.Servicos;

namespace EsocialReinf
{
    class ServicoReinf
    {
        static readonly XNamespace Lote = "http://www.reinf.esocial.gov.br/schemas/retornoLoteEventos/v1_05_01";
        static readonly XNamespace Total = "http://www.reinf.esocial.gov.br/schemas/evtTotal/v1_05_01";
        static readonly XNamespace TotalContrib = "http://www.reinf.esocial.gov.br/schemas/evtTotalContrib/v1_05_01";
        static readonly CultureInfo Valores = new CultureInfo("pt-BR");

        /// <summary>
        /// Events live only in memory for the life of the process, unlike in the EFD-Reinf service,
        /// which keeps them on record.
        /// </summary>
        readonly List<Evento> eventos = new List<Evento>();
        long sequencia;

        /// <summary>
        /// Every new Id is accepted with code 0, with no check of schema or signature, both of
        /// which the EFD-Reinf service checks; a repeated Id is answered with code 1.
        /// </summary>
        public XElement ReceberLote(XElement lote)
        {
            var recebidos = lote?.Descendants().Where(d => d.Name.LocalName == "evento" && d.HasElements).ToList();
            if (recebidos == null || recebidos.Count == 0)
                return NoEspaco(Lote, new XElement("Reinf", new XElement("retornoLoteEventos",
                    new XElement("status", new XElement("cdStatus", 1), new XElement("descRetorno", "Lote sem eventos.")))));
            var retornos = new XElement("retornoEventos");
            foreach (var recebido in recebidos)
            {
                var xml = recebido.Elements().First();
                var conteudo = xml.Elements().First();
                var evento = new Evento
                {
                    Id = (string)recebido.Attribute("id"), Tipo = conteudo.Name.LocalName, TpInsc = Valor(conteudo, "tpInsc"),
                    NrInsc = Valor(conteudo, "nrInsc"), Periodo = Valor(conteudo, "perApur"), Xml = xml,
                    Protocolo = "1." + DateTime.Now.ToString("yyyyMM") + "." + (++sequencia).ToString("D18"),
                };
                var anterior = eventos.FirstOrDefault(a => a.Id == evento.Id);
                if (anterior == null)
                {
                    evento.Recibo = sequencia.ToString("D5") + "-" + DateTime.Now.ToString("MM-yyyy") + "-" + sequencia.ToString("D5");
                    eventos.Add(evento);
                }
                retornos.Add(new XElement("evento", new XAttribute("id", evento.Id), NoEspaco(Total, new XElement("Reinf",
                    new XElement("evtTotal", new XAttribute("id", evento.Id), Cabecalho(evento),
                        anterior == null ? Situacao(0, "SUCESSO") : Situacao(1, "ERRO: evento já recebido, recibo " + anterior.Recibo + "."),
                        anterior == null ? Recepcao(evento) : null,
                        anterior == null ? new XElement("infoTotal", new XElement("nrRecArqBase", evento.Recibo)) : null)))));
            }
            return NoEspaco(Lote, new XElement("Reinf", new XElement("retornoLoteEventos",
                new XElement("status", new XElement("cdStatus", 0), new XElement("descRetorno", "Lote processado.")), retornos)));
        }

        public XElement ConsultarConsolidadas(string tpInsc, string nrInsc, string protocolo)
        {
            var fechamento = eventos.FirstOrDefault(e => e.Tipo == "evtFechaEvPer" && e.TpInsc == tpInsc && e.NrInsc == nrInsc && e.Protocolo == protocolo);
            if (fechamento == null)
                return NoEspaco(TotalContrib, new XElement("Reinf", new XElement("evtTotalContrib",
                    Situacao(1, "ERRO: nenhum fechamento do contribuinte com o protocolo " + protocolo + "."))));
            var doPeriodo = eventos.Where(e => e != fechamento && e.NrInsc == nrInsc && e.Periodo == fechamento.Periodo).ToList();
            // The services taken (R-2010), totalled by provider.
            var tomados = doPeriodo.SelectMany(e => e.Xml.Descendants().Where(d => d.Name.LocalName == "idePrestServ"))
                .GroupBy(p => Valor(p, "cnpjPrestador")).Select(g => new XElement("RTom", new XElement("cnpjPrestador", g.Key),
                    new XElement("vlrTotalBaseRet", Somar(g, "vlrTotalBaseRet")), new XElement("vlrTotalRetPrinc", Somar(g, "vlrTotalRetPrinc"))));
            // The totals hold only the RTom groups built from the R-2010 providers, while the
            // EFD-Reinf service also totals other events, such as services rendered (R-2020) in
            // RPrest.
            return NoEspaco(TotalContrib, new XElement("Reinf", new XElement("evtTotalContrib", new XAttribute("id", fechamento.Id),
                Cabecalho(fechamento), Situacao(0, "SUCESSO"), Recepcao(fechamento),
                new XElement("infoTotalContrib", new XElement("nrRecArqBase", fechamento.Recibo),
                    new XElement("indExistInfo", doPeriodo.Count > 0 ? 1 : 3), new XElement("qtdEventos", doPeriodo.Count), tomados))));
        }

        static object[] Cabecalho(Evento e)
        {
            return new object[] { new XElement("ideEvento", new XElement("perApur", e.Periodo)),
                new XElement("ideContri", new XElement("tpInsc", e.TpInsc), new XElement("nrInsc", e.NrInsc)) };
        }

        static XElement Situacao(int codigo, string descricao)
        {
            return new XElement("ideRecRetorno", new XElement("ideStatus", new XElement("cdRetorno", codigo), new XElement("descRetorno", descricao)));
        }

        static XElement Recepcao(Evento e)
        {
            return new XElement("infoRecEv", new XElement("nrProtEntr", e.Protocolo),
                new XElement("dhProcess", e.Recepcao.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                new XElement("idEv", e.Id), new XElement("hash", e.Hash));
        }

        // Reinf writes amounts with a decimal comma.
        static string Somar(IEnumerable<XElement> prestadores, string campo)
        {
            return prestadores.Sum(p => decimal.Parse(Valor(p, campo) ?? "0", Valores)).ToString("0.00", Valores);
        }
    }
}
