// Stand-in for the NFS-e service: a refusal that the reply carries as ListaMensagemRetorno.
using System;

namespace NfseWebiss.StandIn
{
  public class Rejeicao : Exception
  {
    public string Codigo { get; private set; }

    public Rejeicao(string codigo, string mensagem) : base(mensagem)
    {
      Codigo = codigo;
    }
  }
}
