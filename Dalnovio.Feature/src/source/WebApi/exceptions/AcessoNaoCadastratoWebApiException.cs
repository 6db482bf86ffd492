/*
 * WebApiException is an ArgumentException that takes a message. Its subclass reports missing
 * access credentials for the user with a fixed message.
 */
namespace Dalnovio.Feature.source.WebApi.exceptions
{
    using System;

    public class AcessoNaoCadastratoWebApiException : WebApiException
    {
        public AcessoNaoCadastratoWebApiException() : base("Credenciais de acesso não encontradas para o usuário.")
        { }
    }
    public class WebApiException : ArgumentException
    {
        public WebApiException(string mensagem) : base(mensagem)
        { }
    }
}
