// Stand-in for the NFS-e service: a batch of RPS as received, with its protocol and situation
// (3 processed with errors, 4 processed, the NFS-e issued).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NfseWebiss.StandIn
{
  public class Lote
  {
    public string Protocolo;
    public string NumeroLote;
    public string Cnpj;
    public DateTime DataRecebimento;
    public int Situacao;
    public List<XElement> Erros = new List<XElement>();
  }
}
