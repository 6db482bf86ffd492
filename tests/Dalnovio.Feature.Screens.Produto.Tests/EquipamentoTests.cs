// Equipamento and what moves it: the equipment with its attributes, attachments, rental and
// traceability, manual unavailability, the migration assistant, lançamento múltiplo, movimento
// and custo operacional.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Feature.GED;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using Xunit;

namespace Dalnovio.Feature.Screens.Produto.Tests
{
    /// <summary>
    /// Tests that drive the equipment controllers and screens, then check the result in the
    /// database through Tela.Sql or in what a screen lists through Tela.Abre and Tela.Linhas. Each
    /// test builds its own rows with fresh GUIDs and Tela.Codigo codes, so tests do not depend on
    /// each other's data. The helper Equipamento inserts one equipment, and several tests use it as
    /// their starting point. Controller calls return an APIResultSet whose Codigo and Mensagem are
    /// asserted. Edit views are driven through Tela.Edita, which runs the steps inside the modal
    /// window and rethrows their failures once the window closes.
    /// </summary>
    public class EquipamentoTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one; Tela.Login
        /// returns at once when a session user already exists, so only the first test pays for the
        /// window and login.
        /// </summary>
        public EquipamentoTests() { Tela.Login(); }

        /// <summary>
        /// Fails unless the controller answered "OK", showing the controller's Mensagem as the
        /// assertion text, so a refused insert reports its reason.
        /// </summary>
        static void Ok(APIResultSet resultado) => Assert.True(resultado.Codigo == "OK", resultado.Mensagem);

        /// <summary>An available equipment of a product that controls equipments, in a new stock place.</summary>
        public static BaseAtivoEntity Equipamento(Guid? produto = null, Guid? local = null)
        {
            // Tela.Codigo("") yields six uppercase hex characters, so Substring(0, 6) keeps all of
            // them as the serial suffix; produto and local default to newly created ones when not
            // given.
            var equipamento = new BaseAtivoEntity
            {
                objetoservicobase = Guid.NewGuid(), produto = produto ?? CadastroTests.Produto(true), estabelecimento = Tela.Estabelecimento,
                localdeestoque = local ?? CadastroTests.Local(), sufixo_numero_serie = Tela.Codigo("").Substring(0, 6), precocompra = 1500, observacao = "Novo"
            };
            // Insert must answer OK before the read-back; otherwise RetriveByID would look for a
            // row that was never saved.
            Ok(new BaseAtivoController().Insert(equipamento));
            // The read-back copy carries the values filled in on save, such as codigo,
            // numero_serie and localdeestoque, which callers read.
            return new BaseAtivoController().RetriveByID(equipamento);
        }

        [Fact]
        public void EquipamentoIsListedWithItsAttributesAttachmentsRentalAndTraceAndMadeUnavailableByHand()
        {
            var produto = CadastroTests.Produto(true);
            var atributo = new AtributoEntity { atributo = Guid.NewGuid(), id_produto = produto, tipo = TipoAtributo.Afirmacao, descricao = "Possui travas" };
            Ok(new AtributoController().Insert(atributo));
            var controller = new BaseAtivoController();
            var novo = new BaseAtivoEntity
            {
                objetoservicobase = Guid.NewGuid(), produto = produto, estabelecimento = Tela.Estabelecimento, localdeestoque = CadastroTests.Local(),
                sufixo_numero_serie = Tela.Codigo("").Substring(0, 6), observacao = "Novo",
                Atributos = new List<AtivoAtributoEntity> { new AtivoAtributoEntity { ativoatributo = Guid.NewGuid(), id_atributo = atributo.atributo, afirmacao = true } }
            };
            Ok(controller.Insert(novo));
            var equipamento = controller.RetriveByID(novo);
            // The attribute answered on insert lands in estoque.ativos_atributos under the
            // equipment's objetoservicobase with afirmacao true.
            Assert.Equal(true, Tela.Sql("select afirmacao from estoque.ativos_atributos where objetoservico = @p0 and id_atributo = @p1", equipamento.objetoservicobase, atributo.atributo));
            // The attribute link is removed through the API, addressed by its ativoatributo id as
            // a string, as the screen sends it.
            using (var api = new APIController())
                Ok(api.ExecuteAPI(new AtributoAtributoExcluirAPI { ativoatributo = novo.Atributos[0].ativoatributo.ToString() }));
            // count(*) comes back from PostgreSQL as bigint, hence the long 0L; an int 0 would not
            // be equal.
            Assert.Equal(0L, Tela.Sql("select count(*) from estoque.ativos_atributos where objetoservico = @p0", equipamento.objetoservicobase));
            Assert.Matches("^[0-9]+$", equipamento.codigo);
            // Single requires exactly one listed row containing the serial number, so a duplicate
            // or missing row fails here.
            var linha = Tela.Linhas(Tela.Abre("Produto", "Produto", "Equipamento")).Single(l => l.Contains(equipamento.numero_serie));
            Assert.Contains("Disponível", linha);

            Ok(controller.TornarIndisponivel(equipamento, true));
            // The equipment is now manually unavailable, so a second request to make it
            // unavailable is refused with this message.
            Assert.Equal("Somente um equipamento disponível pode ser inativado", controller.TornarIndisponivel(equipamento, true).Mensagem);
            Assert.Equal(SituacaoAtivo.Manualmente_Indisponibilizado, controller.RetriveByID(equipamento).situacao);
            // With false the call must also answer OK on the equipment left manually unavailable
            // just before.
            Ok(controller.TornarIndisponivel(equipamento, false));
            equipamento.observacao = "Revisado";
            Ok(controller.Update(equipamento));
            // observacao is stored on servicos.objetosservicosbase, the base row of the equipment.
            Assert.Equal("Revisado", Tela.Sql("select observacao from servicos.objetosservicosbase where objetoservicobase = @p0", equipamento.objetoservicobase));

            // Componentes tab: an attachment of the equipment, read back as the download does.
            string arquivo = Path.Combine(Path.GetTempPath(), "manual.txt");
            // The file's text is written first, so the check below can compare what was stored
            // against it.
            File.WriteAllText(arquivo, "manual do equipamento");
            var anexo = new AnexoEntity { anexomodulo = Guid.NewGuid(), caminho = arquivo, modulodoanexo = ModuloAnexo.mda_ObjetoServico, id_modulodoanexo = equipamento.id_conjunto_anexo };
            Ok(new AnexoController().Insert(anexo));
            // Reading the bytes back through anexosmodulos and documentosged shows that the file's
            // content, not only its path, went into the database.
            Assert.Equal("manual do equipamento", System.Text.Encoding.UTF8.GetString((byte[])Tela.Sql(
                "select documento from ns.documentosged dg join ns.anexosmodulos am on(am.documentoged = dg.documentoged) where am.anexomodulo = @p0", anexo.anexomodulo)));
            Ok(new AnexoController().Delete(anexo));

            // Locações tab and "Cliente Atual": a rental of the equipment.
            var cliente = Guid.NewGuid();
            // One statement inserts a person and a rental of the equipment for it; @p0 is used by
            // both inserts to tie the rental to that person.
            Tela.Sql("insert into ns.pessoas (id, pessoa, nome, bloqueado, contratounificadonacobranca) values (@p0, @p1, 'Construtora Exemplo', false, false);" +
                     "insert into locacoes.locacoesativos (objetoservicobase_id, cliente_id, data_cadastro, situacao) values (@p2, @p0, now(), 0)",
                     cliente, Tela.Codigo("C"), equipamento.objetoservicobase);
            Assert.Equal("Construtora Exemplo", controller.RetriveByID(equipamento).VersaoAtivoAtual.Cliente.nome);
            // Only the local text of each traceability entry is kept, so the asserts below match
            // on the rental and on the registration entry.
            var rastro = new YodaRepository<RastreabilidadeEntity>(false).RetriveAll(r => r.objetoservicobase == equipamento.objetoservicobase).Select(r => r.local).ToList();
            Assert.Contains("Locação: Construtora Exemplo", rastro);
            Assert.Contains(rastro, r => r.StartsWith("Cadastro: Almoxarifado"));
            // The rental has no patient: the equipment's Locações tab lists it all the same.
            List<string> locacoes = null;
            // locacoes is filled inside the window's steps and read only after Edita returns, when
            // the modal window has closed.
            Tela.Edita(new BaseAtivoViewEdit(), controller.RetriveByID(equipamento), (f, tela) =>
            {
                // StartsWith is used because the tab caption can carry more than the word
                // Locações.
                var aba = Tela.Todos(f).OfType<DevExpress.XtraTab.XtraTabPage>().Single(p => p.Text.StartsWith("Locações"));
                // The refresh reloads the tab's list; Espera pumps messages for 1.5 s so the grid
                // is filled before its rows are read.
                tela.sb_refresh.PerformClick(); Tela.Espera(1500);
                locacoes = Tela.Linhas(aba);
            });
            Assert.Contains(locacoes, l => l.Contains("Construtora Exemplo"));
            // With a rental recorded, the controller refuses the delete instead of removing the
            // equipment.
            Assert.Equal("O equipamento possui locações e não pode ser excluído", controller.Delete(equipamento).Mensagem);
        }

        [Fact]
        public void AtivoChangeKeepsItsAddressLink()
        {
            var endereco = Guid.NewGuid();
            var ativo = new AtivoEntity { objetoservico = Guid.NewGuid(), objetoservicobase = Guid.NewGuid(), endereco_id = endereco };
            // Converting to the change API must carry endereco_id along unchanged.
            Assert.Equal(endereco, ativo.ParserToAtivoAlterarAPI().endereco_id);
        }

        [Fact]
        public void InserirAtributosPicksAComponentOfTheAttributesGroupForTheEquipment()
        {
            var produto = CadastroTests.Produto(true);
            var grupo = new GrupoComponenteEntity { grupodecomponente = Guid.NewGuid(), codigo = Tela.Codigo("GC"), descricao = "Motores" };
            Ok(new GrupoComponenteController().Insert(grupo));
            // The component has to point at the stock item of the same product, looked up by SQL.
            var componente = new ComponenteEntity { componente = Guid.NewGuid(), codigo = Tela.Codigo("M"), descricao = "Motor 2 cv", grupodecomponente = grupo.grupodecomponente,
                                                    id_item = (Guid)Tela.Sql("select id from estoque.itens where produto = @p0", produto) };
            Ok(new ComponenteController().Insert(componente));
            // A Componente-type attribute names a component group; the picker below offers only
            // components of that group.
            var atributo = new AtributoEntity { atributo = Guid.NewGuid(), id_produto = produto, tipo = TipoAtributo.Componente, id_grupocomponente = grupo.grupodecomponente, descricao = "Motor", obrigatorio = true };
            Ok(new AtributoController().Insert(atributo));
            var atributos = new List<AtivoAtributoEntity> { new AtivoAtributoEntity { ativoatributo = Guid.NewGuid(), id_atributo = atributo.atributo, Atributo = atributo } };

            // Ativo_Atributo edits the list it is given; the assertion expects the choice to be
            // written back into that list's entry.
            var tela = new Ativo_Atributo(atributos);
            tela.Show();
            // The form is expected to hold a single SearchLookUpEdit; setting its EditValue to the
            // component's codigo stands for picking it.
            Tela.Todos(tela).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().EditValue = componente.codigo;
            tela.Close();
            Assert.Equal(componente.componente, atributos[0].id_componente);
        }

        [Fact]
        public void AssistenteDeMigracaoPreviewsAndMigratesTheProductsOfTheChosenCategories()
        {
            Guid categoria = Guid.NewGuid(), produto = Guid.NewGuid();
            string codigo = Tela.Codigo("MIG");
            // The category and product go in by raw SQL with locacao false, so they are candidates
            // for migration.
            Tela.Sql("insert into estoque.categoriasdeprodutos (categoriadeproduto, codigo, descricao, locacao, completarcodigoproduto, id_grupo_empresarial) values (@p0, @p1, 'Ferramentas', false, false, @p2);" +
                     "insert into estoque.produtos (produto, codigo, especificacao, categoriadeproduto, precovenda, locacao) values (@p3, @p1, 'Martelete', @p0, 0, false)",
                     categoria, codigo, Tela.Grupo, produto);
            var controller = new MigracaoProdutoLocacaoController();
            // The new category reports exactly one product, the one inserted above.
            Assert.Equal(1, controller.RetornarCategoriasComProdutos().Single(c => c.categoriadeproduto == categoria).quantidade_produtos);

            Ok(controller.CarregarPrevia(new[] { categoria }, out var previa));
            Assert.Equal(codigo, previa.produtos.Single().codigo);
            Ok(controller.ExecutarMigracao(new[] { categoria }));
            // After migration the product's locacao flag is true and it shows in vw_itens_locacao
            // under its codigo.
            Assert.Equal(true, Tela.Sql("select locacao from estoque.produtos where produto = @p0", produto));
            Assert.Equal(codigo, Tela.Sql("select item from estoque.vw_itens_locacao where produto = @p0", produto));
            Ok(controller.CarregarPrevia(new[] { categoria }, out previa));
            // A second preview of the same category is empty, since its product was already
            // migrated.
            Assert.Empty(previa.produtos);
            // An empty category list is refused before anything is migrated.
            Assert.Equal("Selecione ao menos uma categoria.", controller.ExecutarMigracao(new Guid[0]).Mensagem);
        }

        [Fact]
        public void LancamentoMultiploCreatesOneEquipmentPerSerialNumberWhenProcessed()
        {
            var produto = CadastroTests.Produto(true);
            var atributo = new AtributoEntity { atributo = Guid.NewGuid(), id_produto = produto, tipo = TipoAtributo.Afirmacao, descricao = "Pintado" };
            Ok(new AtributoController().Insert(atributo));
            // quantidadeitens = 2 fixes how many serial numbers processing requires.
            var lancamento = new BaseAtivoMultiploEntity
            {
                id = Guid.NewGuid(), produto = produto, estabelecimento = Tela.Estabelecimento, localdeestoque = CadastroTests.Local(), quantidadeitens = 2,
                nota_fiscal = "123", precocompra = 800,
                Atributos = new List<AtivoAtributoEntity> { new AtivoAtributoEntity { ativoatributo = Guid.NewGuid(), id_atributo = atributo.atributo, afirmacao = true } }
            };
            var controller = new BaseAtivoMultiploController();
            Ok(controller.Insert(lancamento));
            var itens = new BaseAtivoMultiploItemController();
            string[] series = { Tela.Codigo("S"), Tela.Codigo("S") };
            Ok(itens.Insert(new BaseAtivoMultiploItemEntity { id = Guid.NewGuid(), numero_serie = series[0], lancamentomultiploativo = lancamento.id }));
            Assert.Contains(Tela.Linhas(Tela.Abre("Produto", "Produto", "Lançamento Múltiplo Equipamento")), l => l.Contains("123"));

            // With one serial number entered against two items, processing is refused and the
            // message shows both counts, (1) and (2).
            Assert.Equal("A quantidade de números de série informados (1) difere da quantidade de itens do lançamento (2)", controller.Processar(lancamento).Mensagem);
            Ok(itens.Insert(new BaseAtivoMultiploItemEntity { id = Guid.NewGuid(), numero_serie = series[1], lancamentomultiploativo = lancamento.id }));
            Ok(controller.Processar(lancamento));
            // Both new equipments must exist with the batch's nota_fiscal and an affirmed
            // attribute copied from the batch; the join counts each serial number once.
            Assert.Equal(2L, Tela.Sql("select count(*) from servicos.objetosservicosbase b join estoque.ativos_atributos a on a.objetoservico = b.objetoservicobase and a.afirmacao " +
                                      "where b.numero_serie in (@p0, @p1) and b.nota_fiscal = '123' and b.situacao = 4", series[0], series[1]));
            // Processing the same batch again is refused.
            Assert.Equal("O lançamento já foi processado", controller.Processar(lancamento).Mensagem);
        }

        [Fact]
        public void MovimentoMovesItsEquipmentsWhenProcessedAndIsThenNoLongerOpen()
        {
            var equipamento = Equipamento();
            var destino = CadastroTests.Local();
            var movimento = new MovimentoEntity
            {
                movimento = Guid.NewGuid(), localdeestoque_origem = equipamento.localdeestoque.Value, localdeestoque_destino = destino,
                estabelecimento_origem = Tela.Estabelecimento, estabelecimento_destino = Tela.Estabelecimento
            };
            var controller = new MovimentoController();
            Ok(controller.Insert(movimento));
            // A movement with no equipment cannot be processed.
            Assert.Equal("O movimento não possui equipamentos", controller.Processar(movimento).Mensagem);

            // The equipment read by its serial number goes in as the screen sends it.
            using (var api = new APIController())
                Ok(api.ExecuteAPI(new MovimentoItemNovoAPI { movimentoitem = Guid.NewGuid().ToString(), movimento = movimento.movimento.ToString(),
                                                             produto = equipamento.produto.ToString(), objetoservicobase = equipamento.objetoservicobase.ToString() }));
            // GetAtivos lists the equipment added through the API, matched by serial number.
            Assert.Equal(equipamento.numero_serie, controller.GetAtivos(movimento).Single().numero_serie);
            var codigo = controller.RetriveByID(movimento).codigo;
            // The movement list renders the code inside HTML markup, so the match includes the
            // surrounding tags.
            Assert.Contains(Tela.Linhas(Tela.Abre("Produto", "Produto", "Movimento")), l => l.Contains("Código</b>: " + codigo + "<"));

            Ok(controller.Processar(movimento));
            // Processing moves the equipment's stock place to the destination.
            Assert.Equal(destino, Tela.Sql("select localdeestoque from servicos.objetosservicosbase where objetoservicobase = @p0", equipamento.objetoservicobase));
            Assert.Equal(SituacaoMovimento.Processado, controller.RetriveByID(movimento).situacao);
            // Once processed, the movement is no longer open, so cancelling it is refused.
            Assert.Equal("Somente um movimento em aberto pode ser cancelado", controller.Cancelar(movimento).Mensagem);
            // Processing also leaves a traceability entry naming the movement's code.
            Assert.Contains(new YodaRepository<RastreabilidadeEntity>(false).RetriveAll(r => r.objetoservicobase == equipamento.objetoservicobase),
                r => r.local.StartsWith("Movimento " + codigo + ": "));
        }

        [Fact]
        public void CustoOperacionalIsListedChangedAndDeletedAndRefusesANonPositiveValue()
        {
            var equipamento = Equipamento();
            var servico = Guid.NewGuid();
            Tela.Sql("insert into servicos.servicostecnicos (servicotecnico, codigo, descricao, valor, padrao_proposta) values (@p0, @p1, 'Troca de roda', 50, false)", servico, Tela.Codigo("ST"));
            var custo = new CustoOperacionalEntity { custooperacional = Guid.NewGuid(), estabelecimento = Tela.Estabelecimento, descricao = "Roda trocada",
                                                     objetoservicobase = equipamento.objetoservicobase, servicotecnico = servico, quantidade = 2, valor = 35.5 };
            var controller = new CustoOperacionalController();
            Ok(controller.Insert(custo));
            // The route caption is matched as it stands, trailing space included.
            var linha = Tela.Linhas(Tela.Abre("Produto", "Consulta", "Custo Operacional ")).Single(l => l.Contains(equipamento.numero_serie));
            Assert.Contains("Troca de roda", linha);

            custo.valor = 0;
            // A value of zero is refused on update; the message speaks of values less than or
            // equal to 0.
            Assert.Equal("O valor não pode ser menor ou igual a 0", controller.Update(custo).Mensagem);
            custo.valor = 40;
            Ok(controller.Update(custo));
            Ok(controller.Delete(custo));
            // After Delete no row with the cost's id remains; count(*) is bigint, hence 0L.
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.custosoperacionais where custooperacional = @p0", custo.custooperacional));
        }

        [Fact]
        public void CustoOperacionalListsCostsWithOrWithoutServicePorDataByTheReferenceDate()
        {
            var controller = new CustoOperacionalController();
            var equipamento = Equipamento();
            var servico = Guid.NewGuid();
            Tela.Sql("insert into servicos.servicostecnicos (servicotecnico, codigo, descricao, valor, padrao_proposta) values (@p0, @p1, 'Revisão', 10, false)", servico, Tela.Codigo("ST"));
            // Entered in this order, each dated before the one entered ahead of it; the second names no technical service.
            foreach (var (descricao, data, tecnico) in new[] { ("Revisão tardia", new DateTime(2099, 2, 1), (Guid?)servico), ("Revisão cedo", new DateTime(2099, 1, 1), null) })
                Ok(controller.Insert(new CustoOperacionalEntity { custooperacional = Guid.NewGuid(), estabelecimento = Tela.Estabelecimento, descricao = descricao,
                                                                  datareferencia = data, objetoservicobase = equipamento.objetoservicobase, servicotecnico = tecnico, quantidade = 1, valor = 10 }));
            var tela = Tela.Abre("Produto", "Consulta", "Custo Operacional ");
            // The sort menu is found as the PopupMenu of the DropDownButton that offers a "Por
            // Data" item.
            var ordens = (DevExpress.XtraBars.PopupMenu)Tela.Todos(tela).OfType<DevExpress.XtraEditors.DropDownButton>().First(b => b.DropDownControl is DevExpress.XtraBars.PopupMenu m && m.ItemLinks.Any(l => l.Item.Caption == "Por Data")).DropDownControl;
            // Clicking the item reorders the list; the wait lets the grid reload before its rows
            // are read.
            ordens.ItemLinks.First(l => l.Item.Caption == "Por Data").Item.PerformClick(); Tela.Espera(1500);
            var linhas = Tela.Linhas(tela).Where(l => l.Contains(equipamento.numero_serie)).ToList();
            // Both costs are listed, including the one with no technical service.
            Assert.Equal(2, linhas.Count);
            // Under Por Data the cost dated 2099-02-01 is expected ahead of the one dated
            // 2099-01-01.
            Assert.Contains("Revisão tardia", linhas[0]);
        }

        [Fact]
        public void CustoOperacionalValorIsMultipliedByTheQuantityOnceHoweverOftenTheQuantityIsLeft()
        {
            var servico = Guid.NewGuid();
            Tela.Sql("insert into servicos.servicostecnicos (servicotecnico, codigo, descricao, valor, padrao_proposta) values (@p0, @p1, 'Troca de roda', 12.5, false)", servico, Tela.Codigo("ST"));
            var custo = new CustoOperacionalEntity { custooperacional = Guid.NewGuid(), estabelecimento = Tela.Estabelecimento, descricao = "Roda trocada",
                                                     objetoservicobase = Equipamento().objetoservicobase, servicotecnico = servico, quantidade = 1, valor = 12.5 };
            var controller = new CustoOperacionalController();
            Ok(controller.Insert(custo));
            // The stored entity is read back so the edit view opens on the saved record.
            custo = controller.RetriveByID(custo);
            // The quantity left twice at 4, then changed to 2 and left, then saved.
            Tela.Edita(new CustoOperacionalViewEdit(), custo, (f, tela) =>
            {
                // The quantity editor is found by its layout caption, not by a control name.
                var quantidade = (DevExpress.XtraEditors.CalcEdit)Tela.Campo(f, "Quantidade");
                foreach (var q in new[] { 4m, 4m, 2m })
                {
                    // Each pass enters the quantity field and then moves focus to Descrição, so
                    // the field is entered and left three times, with values 4, 4 and 2.
                    quantidade.Focus(); Tela.Espera(200);
                    quantidade.EditValue = q;
                    Tela.Campo(f, "Descrição").Focus(); Tela.Espera(200);
                }
                // Saving happens inside the steps, before Edita closes the window.
                tela.sb_save.PerformClick(); Tela.Espera(1500);
            });
            // With a unit value of 12.5 and a final quantity of 2, the stored valor must be 12.5 ×
            // 2 = 25.0; applying the quantity on every exit would give 12.5 × 4 × 4 × 2 = 400.
            Assert.Equal(25.0, Tela.Sql("select valor from servicos.custosoperacionais where custooperacional = @p0", custo.custooperacional));
            // quantidade is read back as a decimal, hence 2m.
            Assert.Equal(2m, Tela.Sql("select quantidade from servicos.custosoperacionais where custooperacional = @p0", custo.custooperacional));
        }
    }
}
