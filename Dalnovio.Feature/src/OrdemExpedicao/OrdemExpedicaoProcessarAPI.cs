using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Finishes the separation of an expedition order (RA) for the user.
    /// </summary>
    [API("estoque", "api_raprocessar")]
    public class OrdemExpedicaoProcessarAPI : APIModel
    {
        public Guid ra { get; set; }
        public Guid usuario { get; set; }
    }
}
