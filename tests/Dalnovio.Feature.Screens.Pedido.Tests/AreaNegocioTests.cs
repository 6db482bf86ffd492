// Pedido: Categoria - Tipo de Negócio, Tipo de Negócio (with its states), Modalidade de Pagamento.
using System;
using System.Linq;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.ModalidadeDePagamento;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public class AreaNegocioTests
    {
        [Fact]
        public void CategoriaAndTipoDeNegocioSaveListAndRefuseDeletingWhatIsInUse()
        {
            // The category is inserted and then renamed, and the browser must list the new
            // description. This shows the update reached the rows the browser reads, not only the
            // entity in memory.
            var categorias = new CategoriaAreaNegocioController();
            var categoria = new CategoriaAreaNegocioEntity { categoriaareanegocio = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Obras" };
            Pedido.Ok(categorias.Insert(categoria));
            categoria.descricao = "Obras civis";
            Pedido.Ok(categorias.Update(categoria));
            Assert.Contains(Pedido.Rows(Pedido.Open<CategoriaAreaNegocioViewBrowser>()), r => r.Contains("Obras civis"));

            // Pedido.AreaNegocio logs in, inserts a business type and gives it three states:
            // sequence, closing and cancellation. Linking the business type to this category is
            // what makes the category's first delete fail further down.
            var area = Pedido.AreaNegocio();
            area.categoriaareanegocio = categoria.categoriaareanegocio;
            area.usainicioreferencia = true;
            area.diainicioreferencia = 10;
            Pedido.Ok(new AreaNegocioController().Update(area));
            Assert.Contains(Pedido.Rows(Pedido.Open<AreaNegocioViewBrowser>()), r => r.Contains(area.codigo) && r.Contains("0101"));
            // The query only finds the stored day when usainicioreferencia was saved as true. If
            // no row matches, Sql returns null and the equality fails.
            Assert.Equal(10, Pedido.Sql("SELECT diainicioreferencia FROM crm.negociosoperacoes WHERE proposta_operacao = @p0 AND usainicioreferencia", area.proposta_operacao));

            // Saved again through its own view (the layout folders its lookups need are there).
            var seen = Screens.Edit(new AreaNegocioViewEdit(), area, (form, edit) => Screens.Save(edit));
            // Screens.Save copies the view's status line into LastStatus after clicking save and
            // pumping messages, so this checks the save made through the edit view.
            Assert.Equal("Todas as alterações foram salvas", Screens.LastStatus);

            var estados = new AreaNegocioEstadoController();
            // Of the three states Pedido.AreaNegocio created, only one has the cancellation type,
            // so RetriveOne finds exactly that one.
            var estado = estados.RetriveOne(x => x.negociooperacao == area.proposta_operacao && x.tipo == TipoEstadoNegocio.Cancelamento);
            estado.nome = "Cancelado pelo cliente";
            Pedido.Ok(estados.Update(estado));
            Pedido.Ok(estados.Delete(estado));
            // The three states minus the deleted one leave 2. PostgreSQL returns count(*) as
            // bigint, hence 2L.
            Assert.Equal(2L, Pedido.Sql("SELECT count(*) FROM crm.negociosoperacoesestados WHERE negociooperacao = @p0", area.proposta_operacao));

            // The order matters: while the business type still points at the category, the delete
            // is refused with this message. Deleting the business type first lets the category
            // delete pass.
            Assert.Equal("A categoria está em uso em tipos de negócio e não pode ser excluída", categorias.Delete(categoria).Mensagem);
            Pedido.Ok(new AreaNegocioController().Delete(area));
            Pedido.Ok(categorias.Delete(categoria));
            // Refused runs the edit view's validator on an entity with a code and a description
            // but no establishment.
            Assert.Contains("O Estabelecimento é obrigatório", Screens.Refused(new AreaNegocioViewEdit(), new AreaNegocioEntity { codigo = "X", descricao = "X" }));
        }

        [Fact]
        public void ModalidadeDePagamentoSavesAndListsInTheGroupsGrid()
        {
            // Login returns at once when the session already has a user, so a later call costs
            // nothing.
            Pedido.Login();
            var controller = new ModalidadeDePagamentoController();
            var modalidade = new ModalidadeDePagamentoEntity { modalidadedepagamento = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Boleto 30 dias" };
            Pedido.Ok(controller.Insert(modalidade));
            modalidade.descricao = "Boleto 28 dias";
            Pedido.Ok(controller.Update(modalidade));
            Assert.Contains(Pedido.Rows(Pedido.Open<ModalidadeDePagamentoViewBrowser>()), r => r.Contains("Boleto 28 dias"));
            Pedido.Ok(controller.Delete(modalidade));
            // An entity with only a code must fail on its missing description.
            Assert.Contains("A descrição é obrigatória", Screens.Refused(new ModalidadeDePagamentoViewEdit(), new ModalidadeDePagamentoEntity { codigo = "X" }));
        }
    }
}
