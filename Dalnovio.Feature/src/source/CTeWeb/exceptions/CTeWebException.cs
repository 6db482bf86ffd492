/*
 * Exception raised with a message when CTe data fails a check.
 */
using System;

namespace Dalnovio.Feature.source.CTeWeb.exceptions
{
    public class CTeWebException : ApplicationException
    {
        public CTeWebException(string mensagem) : base(mensagem) { }
    }
}
