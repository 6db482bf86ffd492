// Stand-in for the eSocial web services (remote government services, not reachable here):
// receives batches, gives each a protocol and each new event a receipt, keeps the events, and
// answers the batch query, the identifier queries and the download requests from what it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using static EsocialReinf.Servicos;

namespace EsocialReinf
{
    class ServicoEsocial
    {
        static readonly XNamespace Envio = "http://www.esocial.gov.br/schema/lote/eventos/envio/retornoEnvio/v1_1_0";
        static readonly XNamespace Processamento = "http://www.esocial.gov.br/schema/lote/eventos/envio/retornoProcessamento/v1_3_0";
        static readonly XNamespace RetornoEvento = "http://www.esocial.gov.br/schema/evt/retornoEvento/v1_2_1";
        static readonly XNamespace Identificadores = "http://www.esocial.gov.br/schema/consulta/identificadores-eventos/retornoConsultaIdentificadoresEvts/v1_0_0";
        static readonly XNamespace Download = "http://www.esocial.gov.br/schema/download/retornoSolicitacaoDownload/v1_0_0";

        // Event type codes, as the identifier queries name them, and the element of each event.
        static readonly Dictionary<string, string> Tipos = new Dictionary<string, string>
        {
            { "S-1000", "evtInfoEmpregador" }, { "S-1005", "evtTabEstab" }, { "S-1010", "evtTabRubrica" },
            { "S-1020", "evtTabLotacao" }, { "S-1070", "evtTabProcesso" }, { "S-1200", "evtRemun" },
            { "S-1210", "evtPgtos" }, { "S-1298", "evtReabreEvPer" }, { "S-1299", "evtFechaEvPer" },
            { "S-2200", "evtAdmissao" }, { "S-2205", "evtAltCadastral" }, { "S-2206", "evtAltContratual" },
            { "S-2230", "evtAfastTemp" }, { "S-2299", "evtDeslig" }, { "S-2300", "evtTSVInicio" },
            { "S-2399", "evtTSVTermino" }, { "S-3000", "evtExclusao" },
        };

        /// <summary>
        /// Events live only in memory for the life of the process and are lost on restart, unlike
        /// in the eSocial service, where they stay on record.
        /// </summary>
        readonly List<Evento> aceitos = new List<Evento>();
        readonly Dictionary<string, List<Evento>> lotes = new Dictionary<string, List<Evento>>();
        long sequencia;

        /// <summary>
        /// Every event in the batch is taken at once, with no check of schema, signature or
        /// employer data, all of which the eSocial service validates; only a repeated Id is
        /// refused.
        /// </summary>
        public XElement EnviarLote(XElement lote)
        {
            var empregador = lote?.Descendants().FirstOrDefault(d => d.Name.LocalName == "ideEmpregador");
            var recebidos = lote?.Descendants().Where(d => d.Name.LocalName == "evento" && d.HasElements).ToList();
            if (empregador == null || recebidos.Count == 0)
                return NoEspaco(Envio, new XElement("eSocial", new XElement("retornoEnvioLoteEventos",
                    Status("401", "Lote incorreto: faltam o empregador ou os eventos."))));
            var protocolo = "1.2." + DateTime.Now.ToString("yyyyMM") + "." + (++sequencia).ToString("D19");
            var eventos = new List<Evento>();
            foreach (var recebido in recebidos)
            {
                var xml = recebido.Elements().First();
                var evento = new Evento
                {
                    Id = (string)recebido.Attribute("Id"), Tipo = xml.Elements().First().Name.LocalName,
                    TpInsc = Valor(empregador, "tpInsc"), NrInsc = Valor(empregador, "nrInsc"), Protocolo = protocolo, Xml = xml,
                };
                var anterior = aceitos.FirstOrDefault(a => a.Id == evento.Id);
                if (anterior != null)
                {
                    evento.Codigo = "401";
                    evento.Descricao = "Evento já recebido, recibo " + anterior.Recibo + ".";
                }
                else
                {
                    evento.Codigo = "201";
                    evento.Descricao = "Sucesso.";
                    evento.Recibo = "1.2." + (++sequencia).ToString("D19");
                    aceitos.Add(evento);
                }
                eventos.Add(evento);
            }
            lotes[protocolo] = eventos;
            return NoEspaco(Envio, new XElement("eSocial", new XElement("retornoEnvioLoteEventos",
                new XElement("ideEmpregador", new XElement("tpInsc", eventos[0].TpInsc), new XElement("nrInsc", eventos[0].NrInsc)),
                Status("201", "Lote Recebido com Sucesso."),
                new XElement("dadosRecepcaoLote", new XElement("dhRecepcao", Data(eventos[0].Recepcao)),
                    new XElement("protocoloEnvio", protocolo)))));
        }

        /// <summary>
        /// A batch is already processed, with code 201, as soon as it is queried, while the eSocial
        /// service processes batches later and answers 101 while a batch still waits.
        /// </summary>
        public XElement ConsultarLote(XElement consulta)
        {
            var protocolo = Valor(consulta, "protocoloEnvio");
            List<Evento> eventos;
            if (protocolo == null || !lotes.TryGetValue(protocolo, out eventos))
                return NoEspaco(Processamento, new XElement("eSocial", new XElement("retornoProcessamentoLoteEventos",
                    Status("501", "Protocolo não encontrado: " + protocolo))));
            return NoEspaco(Processamento, new XElement("eSocial", new XElement("retornoProcessamentoLoteEventos",
                new XElement("ideEmpregador", new XElement("tpInsc", eventos[0].TpInsc), new XElement("nrInsc", eventos[0].NrInsc)),
                Status("201", "Lote processado com sucesso."),
                new XElement("dadosRecepcaoLote", new XElement("dhRecepcao", Data(eventos[0].Recepcao)), new XElement("protocoloEnvio", protocolo)),
                new XElement("retornoEventos", eventos.Select(e => new XElement("evento", new XAttribute("Id", e.Id),
                    new XElement("retornoEvento", NoEspaco(RetornoEvento, new XElement("eSocial", new XElement("retornoEvento", new XAttribute("Id", e.Id),
                        new XElement("recepcao", new XElement("dhRecepcao", Data(e.Recepcao)), new XElement("protocoloEnvioLote", protocolo)),
                        new XElement("processamento", new XElement("cdResposta", e.Codigo), new XElement("descResposta", e.Descricao)),
                        e.Recibo == null ? null : new XElement("recibo", new XElement("nrRecibo", e.Recibo), new XElement("hash", e.Hash))))))))))));
        }

        // One query for the three kinds: each names the employer and some of type, period,
        // key, worker and dates; the events that match all that it names are listed.
        public XElement ConsultarIdentificadores(XElement consulta)
        {
            string nrInsc = Valor(consulta, "nrInsc"), tpEvt = Valor(consulta, "tpEvt"), perApur = Valor(consulta, "perApur"),
                chEvt = Valor(consulta, "chEvt"), cpfTrab = Valor(consulta, "cpfTrab"), inicio = Valor(consulta, "dtIni"), fim = Valor(consulta, "dtFim");
            string tipo = null;
            // Type codes outside the table get 501 here even where eSocial defines them, such as
            // S-2240.
            if (tpEvt != null && !Tipos.TryGetValue(tpEvt, out tipo))
                return NoEspaco(Identificadores, new XElement("eSocial", new XElement("retornoConsultaIdentificadoresEvts",
                    Status("501", "Tipo de evento desconhecido: " + tpEvt))));
            var achados = aceitos.Where(e => e.NrInsc == nrInsc && (tipo == null || e.Tipo == tipo)
                && (perApur == null || Valor(e.Xml, "perApur") == perApur) && (cpfTrab == null || Valor(e.Xml, "cpfTrab") == cpfTrab)
                && (chEvt == null || e.Xml.Descendants().Any(d => !d.HasElements && d.Value == chEvt))
                && (inicio == null || e.Recepcao.Date >= DateTime.Parse(inicio, CultureInfo.InvariantCulture))
                && (fim == null || e.Recepcao.Date <= DateTime.Parse(fim, CultureInfo.InvariantCulture))).ToList();
            return NoEspaco(Identificadores, new XElement("eSocial", new XElement("retornoConsultaIdentificadoresEvts",
                Status("201", "Consulta realizada com sucesso."),
                new XElement("retornoIdentificadoresEvts", new XElement("qtdeTotEvtsConsulta", achados.Count),
                    achados.Count == 0 ? null : new XElement("dhUltimoEvtRetornado", Data(achados.Last().Recepcao)),
                    new XElement("identificadoresEvts", achados.Select(e =>
                        new XElement("identificadorEvt", new XElement("id", e.Id), new XElement("nrRec", e.Recibo))))))));
        }

        // By event ids or by receipt numbers: each asked for comes back with the event as sent.
        public XElement SolicitarDownload(XElement solicitacao)
        {
            var nrInsc = Valor(solicitacao, "nrInsc");
            var arquivos = solicitacao.Descendants().Where(d => d.Name.LocalName == "id" || d.Name.LocalName == "nrRec").Select(chave =>
            {
                var e = aceitos.FirstOrDefault(a => a.NrInsc == nrInsc && (chave.Name.LocalName == "id" ? a.Id : a.Recibo) == chave.Value);
                return e == null
                    ? new XElement("arquivo", Status("404", "Evento não encontrado."), new XElement(chave.Name.LocalName, chave.Value))
                    : new XElement("arquivo", Status("201", "Sucesso."), new XElement("id", e.Id), new XElement("nrRec", e.Recibo), new XElement("evt", e.Xml));
            }).ToList();
            return NoEspaco(Download, new XElement("eSocial", new XElement("download",
                Status("201", "Solicitação processada."), new XElement("retornoSolicDownloadEvts", new XElement("arquivos", arquivos)))));
        }

        static string Data(DateTime d)
        {
            return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
