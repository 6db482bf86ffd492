/*
 * Internal base class with three Guid keys and no APIAttribute; the Excluir subclass extends it
 * without changes.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemPropostaItemContratoAPI : APIModel
    {

        public Guid montagem_propostaitemcontrato { get; set; }

        public Guid id_item_montagem { get; set; }

        public Guid id_propostaitemcontrato { get; set; }
    }
}
