using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Undoes the finishing of an expedition order (RA) for the user.
    /// </summary>
    [API("estoque", "api_radesprocessar")]
    public class OrdemExpedicaoDesprocessarAPI : APIModel
    {
        public Guid ra { get; set; }
        public Guid usuario { get; set; }
    }
}
