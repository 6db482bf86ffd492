/*
 * Models a JSON reply holding one id; Newtonsoft parses the id text into a Guid.
 */
using System;

namespace Dalnovio.Common.Utils.source.Http.CTe.Requests
{
    public class GerarCTeResponse
    {
        public Guid id { get; set; }
    }
}
