// Stand-in for the NFS-e service: an NFS-e issued from an RPS, and its cancellation once asked.
using System;
using System.Xml.Linq;

namespace NfseWebiss.StandIn
{
  public class Nota
  {
    public long Numero;
    public string CodigoVerificacao;
    public DateTime DataEmissao;
    public string Cnpj;
    public Lote Lote;
    public XElement InfRps;
    public XElement Cancelamento;
  }
}
