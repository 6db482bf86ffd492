/*
 * Holds the Guid keys of a link between grupodeestoque and localdeestoque, with no API attribute,
 * for the new and delete subclasses to inherit.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueLocalDeEstoqueAPI : APIModel
    {
        public Guid grupodeestoquelocaldeestoque { get; set; }
        public Guid grupodeestoque { get; set; }
        public Guid localdeestoque { get; set; }
    }
}
