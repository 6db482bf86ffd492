/*
 * Holds the shared Guid key, codigo and descricao, with no API attribute, for the new, alter and
 * delete subclasses to inherit.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueAPI : APIModel
    {
        public Guid grupodeestoque { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
