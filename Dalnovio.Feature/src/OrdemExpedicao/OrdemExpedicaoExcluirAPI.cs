using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Deletes the expedition order (RA) named by its key.
    /// </summary>
    [API("estoque", "api_raexcluir")]
    public class OrdemExpedicaoExcluirAPI : APIModel
    {
        public Guid ra { get; set; }
    }
}
