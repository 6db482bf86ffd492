/*
 * Shows contract product rows in a read-only grid. Its extra action menu lets the user request,
 * edit or delete proposal offer lines (PropostaItemEntity), and it colours the pendente column by
 * shipped against requested quantity. Prepare wires up the menu items and the cell styler. Each
 * menu action opens a modal edit form or calls PropostaItemOfertaController, then refreshes the
 * grid. GetIdProposta works out which proposal a new line belongs to, using the contract
 * constraint through PreencherContrato when no row is selected. GeraOS builds a preliminary
 * service order from the business record behind a row.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.Yoda;
using System;
using Dalnovio.Common.Resource;
using DevExpress.XtraBars;
using Dalnovio.Feature.InformacaoAdicional;
using System.Linq;

namespace Dalnovio.Feature.Contrato
{
    class ContratoProdutoViewBrowserEditDetail : YodaViewBrowserReadOnly<ContratoProdutoEntity>
    {
        /// <summary>
        /// Proposal id stored by GetIdProposta, but only on its no-selection path; the selected-row
        /// path leaves it untouched.
        /// </summary>
        public Guid documento;

        public override void RegisterConstraints(ContratoProdutoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }

        public PopupMenu pm_action { get; set; }

        public BarManager bm_manager { get; set; }

        /// <summary>
        /// Set only by PreencherContrato from the "contrato" constraint, so it stays Guid.Empty
        /// until that runs.
        /// </summary>
        public Guid contrato { get; private set; }

        public override void Prepare()
        {
            base.Prepare();

            LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().TransportSmall();
            this.LayoutView.sb_extra.Visible = true;


            //Solicitar Categoria
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("bt_novo", "Solicitar Categoria", null, delegate (Object a, ItemClickEventArgs b)
            {
                // A new offer line starts with quantity 1, blank code and description, and zero
                // prices. It is linked to the proposal GetIdProposta resolves, which is Guid.Empty
                // after that method's alert.
                var obj = new PropostaItemEntity();
                obj.object_quantidade = 1;
                obj.object_codigo = "";
                obj.object_descricao = "";
                obj.object_valor_desconto = 0;
                obj.object_valor_unitario = 0;
                obj.id_documento_associado = this.GetIdProposta();
                obj.linha_tipo = TipoLinha.Oferta;

                var viewEdit = new PropostaItemOfertaViewEdit();
                viewEdit.SetCurrent(obj);
                YodaLayoutViewDesigner.ConfigureLayoutViewEdit(viewEdit, YodaViewLayoutMode.Web, obj).ShowModal();

                // ShowModal blocks until the form closes, so the grid reloads only after the user
                // has saved or cancelled.
                this.Refresh();
            }));

            //Editar Categoria
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("bt_editar", "Editar Categoria", null, delegate (Object a, ItemClickEventArgs b)
            {
                var item = this.DataControl.DataSource.GetCurrent();

                if (item == null)
                {
                    GUI.AlertMessage("Selecione um item.");
                    return;
                }

                var viewEdit = new PropostaItemOfertaViewEdit();

                var controller = new PropostaItemOfertaController();

                // Reloads the full proposal item by the row's documentoitem key instead of editing
                // the grid row object.
                var obj = controller.RetPropostaItem(item.documentoitem);

                viewEdit.SetCurrent(obj);

                // The loaded item carries its key, so saving the edit form updates it in place.
                YodaLayoutViewDesigner.ConfigureLayoutViewEdit(viewEdit, YodaViewLayoutMode.Web, obj).ShowModal();

                this.Refresh();
            }));

            //Excluir Categoria
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("bt_excluir", "Excluir Categoria", null, delegate (Object a, ItemClickEventArgs b)
            {
                var item = this.DataControl.DataSource.GetCurrent();

                if (item == null)
                {
                    GUI.AlertMessage("Selecione um item.");
                    return;
                }

                // Any shipped quantity blocks deletion. For example, qtd_enviada 2 stops it even
                // when 10 were requested.
                if (item.qtd_enviada > 0)
                {
                    GUI.AlertMessage("Não é possível excluir uma categoria com produtos já enviados!");
                    return;
                }

                // Delete receives a new entity carrying only the row's documentoitem key, and the
                // grid refreshes whatever the result.
                var docitem = new PropostaItemEntity();
                docitem.documentoitem = item.documentoitem;

                var controller = new PropostaItemOfertaController();
                APIResultSet res = controller.Delete(docitem);

                this.Refresh();
            }));

            LayoutView.ControlWrapper.SetRowCellStyleEventHandler(delegate (object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
            {
                // Only the pendente column of data rows is coloured: red while shipped is below requested, blue
                // once it reaches it.
                if (e.Column.FieldName == "pendente" && e.RowHandle >= 0)
                {
                    // The row handle indexes the DTO's list directly. With 10 requested and 4
                    // shipped the cell is red; with 10 or 12 shipped it is blue.
                    var item = this.DataControl.DataSource.GetDTO().DataSource[e.RowHandle];
                    if (item.qtd_enviada < item.object_quantidade)
                        e.Appearance.BackColor = System.Drawing.Color.IndianRed;
                    else
                        e.Appearance.BackColor = System.Drawing.Color.LightBlue; ;
                }

            });
        }

        /// <summary>
        /// With a row selected, finds the proposal whose documento matches the row's and returns
        /// its propostaopcao. With none selected, reads the contract from the constraints, asks
        /// PropostaController for that contract's proposal and returns it. It shows an alert and
        /// returns Guid.Empty when the selected-row lookup finds nothing.
        /// </summary>
        private Guid GetIdProposta()
        {
            var ContratoProduto = DataControl.DataSource.GetCurrent();

            if(ContratoProduto == null)
            {
                PreencherContrato();
                this.documento = new PropostaController().GetIdPropostaByContrato(this.contrato);
                return documento;
            }

            var proposta = new PropostaController().RetriveOne(x => x.documento == ContratoProduto.documento);

            if (proposta != null)
                return proposta.propostaopcao;
            GUI.AlertMessage("Não foi possível encontrar a proposta.");
            return Guid.Empty;
        }

        /// <summary>
        /// Takes the first constraint named "contrato", evaluates its value delegate and parses its
        /// text as a Guid. A text that is not a Guid makes the Guid constructor throw
        /// FormatException, and contrato is left as it was when no such constraint exists.
        /// </summary>
        private void PreencherContrato()
        {
            var contrato = new ContratoProdutoEntity();

            foreach (var item in this.Constraints)
            {
                if ("contrato" == item.Item1)
                {
                    var objeto =  item.Item2();
                    this.contrato = new Guid(objeto.ToString());
                    break;
                }
            }
        }

        ///Método que gera uma OS a partir do pedido de um projeto.
        private void GeraOS(ContratoProdutoEntity item)
        {
            // Follows the row to its business record by documento, then from that record to its
            // area's service-order operation, its proposal and its contract.
            var tarController = new NegocioController();
            var tarefa = tarController.RetriveOne(x => x.documento == item.documento);

            var new_os = new OrdemServicoEntity();
            var operacao_os = new OperacaoOrdemServicoEntity();
            var oper = new OperacaoOrdemServicoController();


            operacao_os = oper.RetriveOne(x => x.operacaoordemservico == tarefa.AreaNegocio.id_operacao_os);
            var propController = new PropostaController();
            var propostaOp = propController.RetriveOne(x => x.documento == tarefa.documento);
            var enderecoControllerOp = new EnderecoController();

            var enderecosOp = enderecoControllerOp.RetriveAll(x => x.id_proposta == propostaOp.propostaopcao);
            EnderecoEntity endereco = new EnderecoEntity();
            // Address preference is Entrega, then Principal, then Cobranca, then a blank entity.
            // When the proposal has no addresses, the entity created above is kept.
            if (enderecosOp.Count > 0)
            {
                endereco = enderecosOp.Where(x => x.tipoendereco == TipoEndereco.Entrega).FirstOrDefault();
                if (endereco == null)
                    endereco = enderecosOp.Where(x => x.tipoendereco == TipoEndereco.Principal).FirstOrDefault();
                if (endereco == null)
                    endereco = enderecosOp.Where(x => x.tipoendereco == TipoEndereco.Cobranca).FirstOrDefault();
                if (endereco == null)
                    endereco = new EnderecoEntity();
            }

            var contratoControllerBase = new ContratoController();
            var contratoBase = contratoControllerBase.RetriveOne(x => x.contrato == tarefa.id_contrato);

            new_os.ordemservico = Guid.NewGuid();
            // These casts of nullable ids throw InvalidOperationException when the business record
            // has no client or contract.
            new_os.cliente_id = (Guid)tarefa.id_cliente;
            new_os.contrato = (Guid)tarefa.id_contrato;
            new_os.contrato_codigo = contratoBase.codigo;
            new_os.situacao = SituacaoOrdemServico.Preliminar;
            new_os.estabelecimento_id = tarefa.id_estabelecimento;
            new_os.negocio_id = tarefa.documento;
            new_os.Endereco = endereco;
            // Detaches the chosen address from its proposal and person and resets its key to the
            // default Guid before it is attached to the order.
            new_os.Endereco.id_proposta = null;
            new_os.Endereco.id_pessoafisica = null;
            new_os.Endereco.endereco = new Guid();
            new_os.operacaoordemservico_id = operacao_os.operacaoordemservico;
            new_os.tipoordemservico_id = (Guid)operacao_os.tipoordemservico;

            var Controller = new OrdemServicoController();
            var APIResultset = Controller.GeraOsRaPorFamilia(new_os);

            // Success is judged only by the result code "OK"; any other code shows the API's
            // message under the error text.
            if (APIResultset.Codigo == "OK")
                GUI.InfoMessage("OS gerada com sucesso!");
            else
                GUI.ErrorMessage("Ocorreu um erro ao gerar a OS!" + Environment.NewLine + APIResultset.Mensagem);
        }

        public override string GetCaption()
        {
            return "Item de Contrato";
        }

        /// <summary>
        /// Registers no save requests. Changes from this grid go through the menu actions'
        /// controllers.
        /// </summary>
        public override void RegisterRequestsActions()
        {

        }

    }
}
