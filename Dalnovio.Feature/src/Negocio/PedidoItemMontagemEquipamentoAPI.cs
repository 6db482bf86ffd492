/*
 * Internal base class that holds four Guid keys; the Novo, Alterar and Excluir subclasses inherit
 * them unchanged, and this class has no APIAttribute itself.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemEquipamentoAPI : APIModel
    {

        public System.Guid item_montagem_equipamento { get; set; }

        public System.Guid item_montagem { get; set; }

        public System.Guid objetoservicobase_id { get; set; }

        public System.Guid itemcontrato { get; set; }
    }
}
