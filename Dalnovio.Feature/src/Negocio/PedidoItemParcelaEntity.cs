/*
 * Represents one installment of an order, stored in pedidos_itens_parcelas in the locacoes schema
 * and listed by due date, earliest first; documento holds the order it belongs to. The parsers
 * turn it into create, update and delete payloads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    [Table("pedidos_itens_parcelas" , Schema = "locacoes")]
    [YodaViewOrderBy("Por vencimento" , new[] { "vencimento" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PedidoItemParcelaEntity : YodaEntity
    {
        [Key]
        public Guid pedido_item_parcela { get; set; }

        [YodaViewDisplay("Vencimento" , DataType = YodaDataType.Date)]
        public DateTime vencimento { get; set; }

        [YodaViewDisplay("Valor")]
        public decimal valor { get; set; }
      
        public Guid documento { get; set; }

        // A new installment is due today at midnight with value zero, and documento stays
        // Guid.Empty until the caller assigns the order.
        public PedidoItemParcelaEntity()
        {
            vencimento = DateTime.Today;
            valor = decimal.Zero;
            documento = Guid.Empty;
        }

        // Create and update payloads both carry the key and all three values.
        public PedidoItemParcelaNovoApi ParserToPedidosItensParcelasNovoApi()
        {
            var dt = new PedidoItemParcelaNovoApi();
            dt.pedido_item_parcela = pedido_item_parcela;
            dt.vencimento = vencimento;
            dt.valor = valor;
            dt.documento = documento;
            return dt;
        }

        public PedidoItemParcelaAlterarApi ParserToPedidosItensParcelasAlterarApi()
        {
            var dt = new PedidoItemParcelaAlterarApi();
            dt.pedido_item_parcela= pedido_item_parcela;
            dt.vencimento = vencimento;
            dt.valor = valor;
            dt.documento = documento;
            return dt;
        }

        // Deletion sends only the installment key pedido_item_parcela.
        public PedidoItemParcelaExcluirApi ParserToPedidosItensParcelasExcluirApi()
        {
            var dt = new PedidoItemParcelaExcluirApi();
            dt.pedido_item_parcela = pedido_item_parcela;
            return dt;
        }


    }
}
