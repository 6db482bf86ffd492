/*
 * Read-only grid of a contract's partial-delivery control records. NeedViewEdit returns false, so
 * no edit form is tied to it.
 */
using System;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    class ContratoProdutoControleViewBrowserEditDetail : YodaViewBrowserReadOnly<ContratoProdutoControleEntity>
    {
        public Guid contrato { get; set; }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override string GetCaption()
        {
            return "Controle de Entregas Parciais";
        }
    }
}
