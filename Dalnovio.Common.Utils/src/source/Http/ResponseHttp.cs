/*
 * Holds the HTTP status and body from curl; Ok() accepts 200–299, so code 0 from an unparsed
 * status fails.
 */
using System;

namespace Dalnovio.Common.Utils.source.Http
{
    public class ResponseHttp
    {
        public int code = 0;
        public string message = null;

        public Boolean Ok()
        {
            return this.code >= 200 && this.code <= 299;
        }
    }
}
