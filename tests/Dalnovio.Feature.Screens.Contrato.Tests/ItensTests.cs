// Contract items: removal of one item (Remover Item of the item's edit view), withdrawal of several
// (ItemContratoController, with the rules it checks) and the release for partial delivery.
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    /// <summary>
    /// Each test works on a different item of the test contract (IT-T2, IT-T3 or IT-T4) and removes
    /// or changes that item in the database.
    /// </summary>
    public class ItensTests
    {
        static readonly Guid Contrato = Guid.Parse(ContratoId);

        [Fact]
        public void RemoveItemAsksForTheReasonAndRemovesItWithItsHistory()
        {
            Login();
            var itens = new ItemContratoBrowser();
            // Limits the browser to the test contract's items; the constraint's value is read
            // through the delegate.
            itens.PushConstraint("contrato", new YodaViewGetCurrentValue(() => Contrato), true);
            Abrir(itens, b => b.Count() > 0);
            itens.DataControl.Search("IT-T2");
            // Ate keeps the message loop running until the searched item is the current row, so
            // the alter click below edits IT-T2.
            Ate(() => itens.DataControl.GetCurrent()?.codigo == "IT-T2");
            // The alter click opens the item's edit view. ItemContratoBrowser stores that view in
            // Edicao, and a non-null Edicao marks the window as ready.
            var mensagens = Modal(() => ((YodaLayoutViewBaseBrowser)itens.GetLayoutView()).sb_alter_record.PerformClick(), f => itens.Edicao != null, f =>
            {
                // An inner Modal handles the reason dialog opened by Remover Item. The outer Modal
                // leaves that window to the inner one, and g => true starts on it at once.
                Modal(() => ((YodaLayoutViewBaseEdit)itens.Edicao.GetLayoutView()).pm_action.ItemLinks.First(l => l.Item.Caption == "Remover Item").Item.PerformClick(), g => true, g =>
                {
                    // This first click, made with the reason empty, must be refused with the
                    // message checked below.
                    Controle<DevExpress.XtraEditors.SimpleButton>(g, "Remover").PerformClick(); // no reason
                    // The dialog holds exactly one memo, which is the reason; Single fails if that
                    // changes.
                    Controles(g).OfType<DevExpress.XtraEditors.MemoEdit>().Single().Text = "Item em duplicidade";
                    Controle<DevExpress.XtraEditors.SimpleButton>(g, "Remover").PerformClick();
                });
            });
            Assert.Contains(mensagens, m => m.Contains("O motivo deve ser informado!"));
            Assert.Contains(mensagens, m => m.Contains("Item IT-T2 removido do contrato."));
            // The item row is gone from the contract.
            Assert.Equal(0L, Sql("select count(*) from financas.itenscontratos where codigo = 'IT-T2' and contrato = @c", ("c", Contrato)));
            // The contract's history keeps the removal of IT-T2, with the reason typed in the
            // dialog.
            Assert.Equal("Item em duplicidade", Sql("select motivo from locacoes.vw_historicos where id_contrato = @c and descricao = 'Remoção do item IT-T2'", ("c", Contrato)));
        }

        /// <summary>
        /// Browser that keeps the edit view it creates, so the test can reach that view's layout
        /// and action menu.
        /// </summary>
        class ItemContratoBrowser : ItemContratoViewBrowserEditDetail
        {
            public ItemContratoViewEdit Edicao;
            public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => Edicao = (ItemContratoViewEdit)base.GetViewEdit(a_entity);
        }

        [Fact]
        public void WithdrawingItemsChecksReasonItemsAndContract()
        {
            Login();
            var controller = new ItemContratoController();
            var item = controller.RetriveOne(x => x.codigo == "IT-T3" && x.contrato == Contrato);
            // Before the withdrawal, IT-T3 must be among the contract's items that can be
            // withdrawn.
            Assert.Contains(item.itemcontrato, controller.ItensQuePodemSerRetiradosDoContrato(Contrato));
            // A reason made only of a space counts as missing.
            Assert.Equal("Deve-se informar o motivo para retirar os itens do contrato", controller.RetirarItensContrato(new List<ItemContratoEntity> { item }, " ").Mensagem);
            // An empty list of items is refused even when a reason is given.
            Assert.Equal("Deve-se informar ao menos um item para retirar", controller.RetirarItensContrato(new List<ItemContratoEntity>(), "Obra encerrada").Mensagem);
            // An item with a new random contract key, mixed with IT-T3, fails the same-contract
            // check. This item is never stored.
            var outro = new ItemContratoEntity { itemcontrato = Guid.NewGuid(), contrato = Guid.NewGuid() };
            Assert.Equal("Os itens não possuem o mesmo contrato", controller.RetirarItensContrato(new List<ItemContratoEntity> { item, outro }, "Obra encerrada").Mensagem);

            // With a reason and one item from a single contract, the withdrawal passes. The item
            // then drops out of the withdrawable list and out of the items table.
            var resultado = controller.RetirarItensContrato(new List<ItemContratoEntity> { item }, "Obra encerrada");
            Assert.Equal("OK", resultado.Codigo);
            Assert.DoesNotContain(item.itemcontrato, controller.ItensQuePodemSerRetiradosDoContrato(Contrato));
            Assert.Equal(0L, Sql("select count(*) from financas.itenscontratos where itemcontrato = @i", ("i", item.itemcontrato)));
        }

        [Fact]
        public void TransferAndAssetSaleChecksReadTheirOwnProfile()
        {
            Login();
            var servico = new ContratoService();
            // The profile is set to T directly in the database for the check by key. The finally
            // block sets it to N so later tests find it at N.
            Sql("update financas.contratos set perfilcontrato = 'T' where contrato = @c", ("c", Contrato));
            try
            {
                // Given the contract's key, the service reads the stored profile: T counts as a
                // transfer and not as an asset sale.
                Assert.True(servico.ContratoDeTransferencia(Contrato));
                Assert.False(servico.ContratoDeVendaDeAtivos(Contrato));
                // Given an entity, the service reads the entity's own profile: V counts as an
                // asset sale and not as a transfer.
                Assert.True(servico.ContratoDeVendaDeAtivos(new ContratoEntity { perfilcontrato = 'V' }));
                Assert.False(servico.ContratoDeTransferencia(new ContratoEntity { perfilcontrato = 'V' }));
            }
            finally
            {
                Sql("update financas.contratos set perfilcontrato = 'N' where contrato = @c", ("c", Contrato));
            }
        }

        [Fact]
        public void PartialDeliveryReleaseCreatesTheExpeditionOrder()
        {
            Login();
            var controller = new ItemContratoController();
            var item = controller.RetriveOne(x => x.codigo == "IT-T4" && x.contrato == Contrato);
            // IT-T4's contract must be listed among the contracts with items available for
            // delivery, with both flags passed as false.
            Assert.Contains(Contrato, controller.ContratosComItensDisponiveisParaEntrega(false, false));
            // The planned date set on the item before the release is the delivery date later found
            // on the test data's business.
            item.data_previsao_locacao = new DateTime(2025, 7, 15);
            // Mensagens collects any message box that opens, and the release must raise none.
            var mensagens = Mensagens(() => controller.atualizaLiberacaoItensContratosEntregaParcial(new List<ItemContratoEntity> { item }));
            Assert.Empty(mensagens);
            // The release marks the item as released for partial delivery.
            Assert.Equal(true, Sql("select liberada_entrega_parcial from financas.itenscontratos where itemcontrato = @i", ("i", item.itemcontrato)));
            // The release also links the item to an expedition order whose items are of product
            // AND-T.
            Assert.Equal("AND-T", Sql(@"select p.codigo from financas.itenscontratos ic join estoque.ra on ra.ra = ic.expedicao_locacao
                join estoque.ra_itens ri on ri.ra = ra.ra join estoque.itens it on it.id = ri.item join estoque.produtos p on p.produto = it.produto
                where ic.itemcontrato = @i", ("i", item.itemcontrato)));
            Assert.Equal(new DateTime(2025, 7, 15), Sql("select datadeentrega_retirada from crm.negocios where documento = 'c0a70000-0000-0000-0000-000000000020'"));
        }
    }
}
