// Stand-in for the NFS-e service's records: checks the signatures, keeps the batches received,
// gives protocol and NFS-e numbers, and answers the queries and the cancellation from what it
// holds (ABRASF 1.00 messages, namespace http://www.abrasf.org.br/nfse).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;

namespace NfseWebiss.StandIn
{
  public class NfseStore
  {
    static readonly XNamespace nfse = "http://www.abrasf.org.br/nfse";

    readonly List<Lote> lotes = new List<Lote>();
    readonly List<Nota> notas = new List<Nota>();
    long protocolos, numeros;

    /// <summary>Runs one operation on the message text and gives the reply text.</summary>
    public string Executa(string op, string msg)
    {
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      doc.LoadXml(msg);
      // Beyond the root name that Exige checks, the message is not checked against the ABRASF
      // schema, which the NFS-e service does before it processes a message.
      XElement envio = XDocument.Parse(msg, LoadOptions.PreserveWhitespace).Root;
      string resposta;
      object conteudo;
      try
      {
        switch (op)
        {
          case "RecepcionarLoteRps": resposta = "EnviarLoteRpsResposta"; conteudo = Recepcionar(doc, Exige(envio, "EnviarLoteRpsEnvio")); break;
          case "ConsultarSituacaoLoteRps": resposta = "ConsultarSituacaoLoteRpsResposta"; conteudo = Situacao(Exige(envio, "ConsultarSituacaoLoteRpsEnvio")); break;
          case "ConsultarLoteRps": resposta = "ConsultarLoteRpsResposta"; conteudo = ConsultarLote(Exige(envio, "ConsultarLoteRpsEnvio")); break;
          case "ConsultarNfsePorRps": resposta = "ConsultarNfseRpsResposta"; conteudo = ConsultarPorRps(Exige(envio, "ConsultarNfseRpsEnvio")); break;
          case "ConsultarNfse": resposta = "ConsultarNfseResposta"; conteudo = Consultar(Exige(envio, "ConsultarNfseEnvio")); break;
          case "CancelarNfse": resposta = "CancelarNfseResposta"; conteudo = Cancelar(doc, Exige(envio, "CancelarNfseEnvio")); break;
          default: throw new InvalidOperationException("Operação desconhecida: " + op);
        }
      }
      catch (Rejeicao r)
      {
        resposta = op == "RecepcionarLoteRps" ? "EnviarLoteRpsResposta" : op == "ConsultarNfsePorRps" ? "ConsultarNfseRpsResposta" : op + "Resposta";
        conteudo = Mensagens(new[] { Mensagem(r.Codigo, r.Message) });
      }
      return new XElement(nfse + resposta, conteudo).ToString(SaveOptions.DisableFormatting);
    }

    static XElement Exige(XElement envio, string raiz)
    {
      if (envio.Name != nfse + raiz) throw new Rejeicao("E1", "Mensagem esperada: " + raiz);
      return envio;
    }

    object Recepcionar(XmlDocument doc, XElement envio)
    {
      VerificaAssinaturas(doc, doc.DocumentElement);
      XElement loteRps = envio.Element(nfse + "LoteRps");
      Lote lote = new Lote();
      lote.Protocolo = (++protocolos).ToString("D12");
      lote.NumeroLote = Valor(loteRps, "NumeroLote");
      lote.Cnpj = Valor(loteRps, "Cnpj");
      lote.DataRecebimento = DateTime.Now;
      lotes.Add(lote);

      List<XElement> infs = loteRps.Element(nfse + "ListaRps").Elements(nfse + "Rps").Select(r => r.Element(nfse + "InfRps")).ToList();
      if (Valor(loteRps, "QuantidadeRps") != infs.Count.ToString())
        lote.Erros.Add(Mensagem("E2", "QuantidadeRps difere do número de RPS do lote"));
      foreach (XElement inf in infs)
      {
        if (Valor(inf, "Prestador", "Cnpj") != lote.Cnpj)
          lote.Erros.Add(Mensagem("E3", "Prestador do RPS " + inf.Attribute("Id") + " difere do prestador do lote"));
        if (BuscaPorRps(lote.Cnpj, inf.Element(nfse + "IdentificacaoRps")) != null)
          lote.Erros.Add(Mensagem("E4", "RPS " + Valor(inf, "IdentificacaoRps", "Numero") + " já convertido em NFS-e"));
      }
      // The batch is processed as soon as it arrives, so a query finds situation 3 or 4 at once;
      // under ABRASF the service may still answer 1 (not received) or 2 (not processed) while the
      // batch waits.
      lote.Situacao = lote.Erros.Count > 0 ? 3 : 4;
      if (lote.Situacao == 4)
        foreach (XElement inf in infs)
          notas.Add(new Nota { Numero = ++numeros, CodigoVerificacao = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper(),
                               DataEmissao = DateTime.Now, Cnpj = lote.Cnpj, Lote = lote, InfRps = inf });

      return new object[] { new XElement(nfse + "NumeroLote", lote.NumeroLote), new XElement(nfse + "DataRecebimento", lote.DataRecebimento),
                            new XElement(nfse + "Protocolo", lote.Protocolo) };
    }

    object Situacao(XElement envio)
    {
      Lote lote = BuscaLote(envio);
      return new object[] { new XElement(nfse + "NumeroLote", lote.NumeroLote), new XElement(nfse + "Situacao", lote.Situacao) };
    }

    object ConsultarLote(XElement envio)
    {
      Lote lote = BuscaLote(envio);
      if (lote.Situacao != 4) return Mensagens(lote.Erros);
      return new XElement(nfse + "ListaNfse", notas.Where(n => n.Lote == lote).Select(Comp));
    }

    object ConsultarPorRps(XElement envio)
    {
      Nota nota = BuscaPorRps(Valor(envio, "Prestador", "Cnpj"), envio.Element(nfse + "IdentificacaoRps"));
      if (nota == null) throw new Rejeicao("E5", "RPS não convertido em NFS-e");
      return Comp(nota);
    }

    object Consultar(XElement envio)
    {
      string cnpj = Valor(envio, "Prestador", "Cnpj");
      string numero = Valor(envio, "NumeroNfse");
      XElement periodo = envio.Element(nfse + "PeriodoEmissao");
      string tomador = Valor(envio, "Tomador", "CpfCnpj");
      string intermediario = Valor(envio, "IntermediarioServico", "CpfCnpj");
      List<Nota> achadas = notas.Where(n => n.Cnpj == cnpj
          && (numero == null || n.Numero.ToString() == numero)
          && (periodo == null || (n.DataEmissao.Date >= (DateTime)periodo.Element(nfse + "DataInicial") && n.DataEmissao.Date <= (DateTime)periodo.Element(nfse + "DataFinal")))
          && (tomador == null || Valor(n.InfRps, "Tomador", "IdentificacaoTomador", "CpfCnpj") == tomador)
          && (intermediario == null || Valor(n.InfRps, "IntermediarioServico", "CpfCnpj") == intermediario)).ToList();
      if (achadas.Count == 0) throw new Rejeicao("E6", "Nenhuma NFS-e encontrada");
      return new XElement(nfse + "ListaNfse", achadas.Select(Comp));
    }

    object Cancelar(XmlDocument doc, XElement envio)
    {
      VerificaAssinaturas(doc, (XmlElement)doc.DocumentElement.GetElementsByTagName("Pedido", nfse.NamespaceName)[0]);
      XElement pedido = envio.Element(nfse + "Pedido");
      XElement ident = pedido.Element(nfse + "InfPedidoCancelamento").Element(nfse + "IdentificacaoNfse");
      // The note is found by number and CNPJ alone; InscricaoMunicipal, CodigoMunicipio and
      // CodigoCancelamento in the request are not read.
      Nota nota = notas.FirstOrDefault(n => n.Numero.ToString() == Valor(ident, "Numero") && n.Cnpj == Valor(ident, "Cnpj"));
      if (nota == null) throw new Rejeicao("E7", "NFS-e não encontrada");
      if (nota.Cancelamento != null) throw new Rejeicao("E8", "NFS-e já cancelada");
      nota.Cancelamento = new XElement(nfse + "Confirmacao", new XAttribute("Id", "Conf" + nota.Numero),
                                       new XElement(pedido), new XElement(nfse + "DataHora", DateTime.Now));
      return new XElement(nfse + "Cancelamento", nota.Cancelamento);
    }

    /// <summary>Every signature must hold, refer to an element beside it, and one must sit in assinado.</summary>
    static void VerificaAssinaturas(XmlDocument doc, XmlElement assinado)
    {
      // CheckSignature uses the key carried in the signature's KeyInfo, and the certificate's
      // chain and validity are never checked, so a self-made certificate passes here, unlike at
      // the service, which requires ICP-Brasil certificates.
      if (assinado == null || assinado["Signature", SignedXml.XmlDsigNamespaceUrl] == null)
        throw new Rejeicao("E9", "Assinatura ausente");
      foreach (XmlElement assinatura in doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl))
      {
        SignedXml signed = new SignedXml(doc);
        signed.LoadXml(assinatura);
        string id = ((Reference)signed.SignedInfo.References[0]).Uri.TrimStart('#');
        bool aoLado = assinatura.ParentNode.ChildNodes.OfType<XmlElement>().Any(e => e.GetAttribute("Id") == id);
        if (!aoLado || !signed.CheckSignature())
          throw new Rejeicao("E10", "Assinatura inválida em " + assinatura.ParentNode.LocalName);
      }
    }

    Lote BuscaLote(XElement envio)
    {
      Lote lote = lotes.FirstOrDefault(l => l.Protocolo == Valor(envio, "Protocolo") && l.Cnpj == Valor(envio, "Prestador", "Cnpj"));
      if (lote == null) throw new Rejeicao("E11", "Protocolo não encontrado para o prestador");
      return lote;
    }

    Nota BuscaPorRps(string cnpj, XElement ident)
    {
      return notas.FirstOrDefault(n => n.Cnpj == cnpj && new[] { "Numero", "Serie", "Tipo" }.All(
        c => Valor(n.InfRps, "IdentificacaoRps", c) == Valor(ident, c)));
    }

    XElement Comp(Nota nota)
    {
      Dictionary<string, string> nomes = new Dictionary<string, string> {
        { "DataEmissao", "DataEmissaoRps" }, { "Prestador", "PrestadorServico" }, { "Tomador", "TomadorServico" } };
      // InfNfse is built only from the RPS fields, with three of them renamed, and gets no
      // OrgaoGerador or other values that the service fills in itself.
      return new XElement(nfse + "CompNfse",
        new XElement(nfse + "Nfse", new XElement(nfse + "InfNfse", new XAttribute("Id", "Nfse" + nota.Numero),
          new XElement(nfse + "Numero", nota.Numero), new XElement(nfse + "CodigoVerificacao", nota.CodigoVerificacao),
          new XElement(nfse + "DataEmissao", nota.DataEmissao),
          nota.InfRps.Elements().Select(e => nomes.ContainsKey(e.Name.LocalName) ? new XElement(nfse + nomes[e.Name.LocalName], e.Nodes()) : new XElement(e)))),
        nota.Cancelamento == null ? null : new XElement(nfse + "NfseCancelamento", nota.Cancelamento));
    }

    static XElement Mensagens(IEnumerable<XElement> mensagens)
    {
      return new XElement(nfse + "ListaMensagemRetorno", mensagens);
    }

    static XElement Mensagem(string codigo, string texto)
    {
      return new XElement(nfse + "MensagemRetorno", new XElement(nfse + "Codigo", codigo), new XElement(nfse + "Mensagem", texto));
    }

    /// <summary>The text under the path of names, or null; a CpfCnpj gives its Cpf or Cnpj.</summary>
    static string Valor(XElement e, params string[] caminho)
    {
      foreach (string nome in caminho)
        e = e == null ? null : e.Element(nfse + nome);
      return e == null ? null : e.Value.Trim();
    }
  }
}
