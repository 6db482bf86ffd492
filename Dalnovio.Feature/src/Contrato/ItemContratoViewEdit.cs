/*
 * Shows a single contract item for reading and offers maintenance, swap and same-equipment address
 * transfer service orders for it. CreateComponents builds the controls and turns off the
 * framework's save, remove, refresh and new-record buttons. GetLayout places the controls and
 * loads the current item's contract and proposal to decide whether a "Remover Item" menu entry is
 * added. Each time the current item changes, OnChangedCurrent sets which action buttons are
 * enabled and FillInfo fills in the closing-eligibility details. All three action handlers first
 * check the client's payment status and warn when billing is suspended.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.OrdemServico;
using System.Linq.Expressions;
using DevExpress.XtraBars;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    public class ItemContratoViewEdit : YodaViewEdit<ItemContratoEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController, so the base view and the
        /// handlers use the same controller instance.
        /// </summary>
        private ItemContratoController Controller { get; set; }
        /// <summary>
        /// Builds a new service object on every read rather than caching one.
        /// </summary>
        private ItemContratoService Service { get { return new ItemContratoService(); } }
        /// <summary>
        /// Filled by GetLayout from the current item's contract id, and its proposal id is then
        /// used to load Proposta.
        /// </summary>
        private ContratoEntity Contrato { get; set; }
        private Dalnovio.Feature.Negocio.PropostaEntity Proposta { get; set; }

        #region Components

        private SimpleButton btn_troca { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_manutencao { get; set; }
        private SimpleButton btn_transferenciaMesmoEquipamento { get; set; }

        #endregion

        #region Add columns

        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_cancelado { get; set; }

        private DevExpress.XtraEditors.TextEdit te_encerramento { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_podeencerrar { get; set; }

        private DevExpress.XtraEditors.MemoEdit me_motivo { get; set; }

        #endregion

        public ItemContratoViewEdit() : base("No caption defined.")
        {

            this.Controller = new ItemContratoController();
        }



        public override YodaController<ItemContratoEntity> GetController()
        {

            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            #region Create components
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.ck_cancelado = LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_cancelado.Enabled = false;

            this.ck_podeencerrar = LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_podeencerrar.Enabled = false;

            this.te_encerramento = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);

            this.me_motivo = LayoutControlComponentDesigner.MemoEdit().Create();
            this.me_motivo.Enabled = false;

            // The three action buttons are wired to their click handlers here, so they exist
            // before OnChangedCurrent checks btn_manutencao for null.
            this.btn_manutencao = LayoutControlComponentDesigner.Button().CreateSimpleButton("Manutenção", this.btn_manutencaoOnClick);
            this.btn_troca = LayoutControlComponentDesigner.Button().CreateSimpleButton("Troca", this.btn_TrocaOnClick);
            this.btn_transferenciaMesmoEquipamento = LayoutControlComponentDesigner.Button().CreateSimpleButton("Transferência Endereço", this.btn_transferenciaEnderecoMesmoEquipamentoOnClick);

            #endregion

            // With these four framework buttons disabled, the standard toolbar cannot save,
            // delete, reload or add items from this view.
            this.LayoutView.sb_save.Enabled = false;
            this.LayoutView.sb_remove.Enabled = false;
            this.LayoutView.sb_refresh.Enabled = false;
            this.LayoutView.sb_new_record.Enabled = false;
        }

        /// <summary>
        /// Requests an address transfer that keeps the same equipment, which needs a delivered
        /// item: an empty or missing objetoservico_id stops the handler before the question is
        /// asked.
        /// </summary>
        private void btn_transferenciaEnderecoMesmoEquipamentoOnClick(Object sender, EventArgs e)
        {
            if (!this.ValidarClienteInadimplente())
            {
                GUI.AlertMessage("Cliente encontra-se inadimplente.");
                return;
            }

            // Only warns; a suspended item still goes on to the transfer.
            this.VerificaSeItemEstaSuspenso();

            if (this.GetCurrent().objetoservico_id == null || this.GetCurrent().objetoservico_id == Guid.Empty)
            {
                GUI.AlertMessage("Equipamento ainda não foi entregue para realizar transferência");
                return;
            }

            if (GUI.QuestionMessage("Confirma a transferência de endereço do item?"))
            {
                var ordemServicoController = new OrdemServicoController();
                ordemServicoController.TransferenciaMesmoEquipamento(this.GetCurrent().Contrato.pedido_id, this.GetCurrent().objetoservico_id.Value);
            }
        }

        /// <summary>
        /// Opens the item removal form only for users with the RemoverItem permission on the
        /// Contrato module. The finally block runs in every case, including no permission and an
        /// error: it reloads the item by its key and closes the host form when the item can no
        /// longer be found.
        /// </summary>
        private void bt_removerItemOnClick(Object sender, EventArgs e)
        {
            try
            {
                var acessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
                var tem = acessoPerfilUsuarioController.TemPermissao(ModuloAcessoPerfilUsuario.Contrato, OperacaoAcessoPerfilUsuario.RemoverItem);
                if (!tem)
                {
                    GUI.AlertMessage("Este usuário não tem permissão para acessar este módulo");

                }
                else
                {
                    try
                    {
                        // The removal form gets the contract, the item key and the billing item
                        // id, and CallForm opens it before the finally block rechecks the item.
                        RemoverItemContrato form = new RemoverItemContrato(this.Current.contrato, this.Current.itemcontrato, (Guid)this.Current.id_item_faturamento);
                        MiscelaniaExtensionForm.CallForm<RemoverItemContrato>(form, false, false, true);
                    }
                    catch (Exception ex)
                    {
                        GUI.AlertMessage(ex.Message);
                        return;
                    }
                }
            }
            finally
            {

                ItemContratoEntity item = new ItemContratoEntity();
                item.itemcontrato = this.Current.itemcontrato;
                item = Controller.RetriveByID(item);
                if (item == null) { this.LayoutView.MainForm.Close(); }
            }
        }

        /// <summary>
        /// Starts a maintenance order. Unlike swap and transfer, an undelivered item is not
        /// refused: the user may let the pending delivery order be closed automatically first.
        /// </summary>
        private void btn_manutencaoOnClick(Object sender, EventArgs e)
        {
            if (!this.ValidarClienteInadimplente())
            {
                GUI.AlertMessage("Cliente encontra-se inadimplente");
                return;
            }

            this.VerificaSeItemEstaSuspenso();

            if (!GUI.QuestionMessage("Confirma a manutenção do item?"))
            {
                return;
            }

            var ordemServicoController = new OrdemServicoController();
            //Caso objeto_servico do item de contrato seja nulo é por que ainda a OS de entrega não foi confirmada.
            //Nesse caso encerramos automaticamente a OS de entrega.Passamos a perguntar se quer continuar e se sim a entrega vai ser encerrada automaticamente
            if (this.GetCurrent().objetoservico_id == null || this.GetCurrent().objetoservico_id == Guid.Empty)
            {
                if (!GUI.QuestionMessage("A OS de entrega ainda não foi confirmada. Se continuar a entrega será encerrada automaticamente. Deseja continuar?"))
                {
                    return;
                }

                // When the automatic delivery close succeeds, the item is reloaded so that the
                // service object id it now has is copied into the current entity. On failure the
                // handler stops and no maintenance order is created.
                if (ordemServicoController.BaixarEntregaAutomaticamente(this.GetCurrent().contrato))
                {
                    ItemContratoEntity entity = Controller.RetriveByID(this.GetCurrent());
                    this.GetCurrent().objetoservico_id = entity.objetoservico_id;
                }
                else
                {
                    return;
                }

            }
            // objetoservico_id is passed without .Value, so the maintenance call takes the
            // nullable id as it stands.
            ordemServicoController.Manutencao(this.GetCurrent().Contrato.pedido_id, this.GetCurrent().objetoservico_id);
        }

        /// <summary>
        /// tiposuspensao above zero means billing is suspended; the message is advisory and callers
        /// continue afterwards.
        /// </summary>
        private void VerificaSeItemEstaSuspenso()
        {
            if (this.GetCurrent().tiposuspensao > 0)
            {
                GUI.AlertMessage("Atenção, este equipamento está com suspensão de cobrança, verifique com o gerente antes de atender");
            }
        }

        /// <summary>
        /// Same gate as the transfer: defaulting client, then suspension warning, then a
        /// delivered-equipment check before the swap is confirmed.
        /// </summary>
        private void btn_TrocaOnClick(Object sender, EventArgs e)
        {
            if (!this.ValidarClienteInadimplente())
            {
                GUI.AlertMessage("Cliente encontra-se inadimplente");
                return;
            }

            this.VerificaSeItemEstaSuspenso();

            if (this.GetCurrent().objetoservico_id == null || this.GetCurrent().objetoservico_id == Guid.Empty)
            {
                GUI.AlertMessage("Equipamento ainda não foi entregue para realizar Troca do mesmo");
                return;
            }

            if (GUI.QuestionMessage("Confirma a troca do item?"))
            {
              var  ordemServicoController = new OrdemServicoController();
                ordemServicoController.Troca(this.GetCurrent().Contrato.pedido_id, this.GetCurrent().objetoservico_id.Value);
            }
        }

        /// <summary>
        /// The four rows hold the action buttons, the code, the cancelled, can-close and
        /// blocking-reason fields, then the closing number. The second numeric argument matches the
        /// 12-unit rows used elsewhere, such as 1/4, 5/4 and 9/4 for three equal buttons.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit
                .AddRows(4)
                .GetRow()
                    .NewItem(this.btn_manutencao, 1, 4, 1, true).BackToRow()
                    .NewItem(this.btn_troca, 5, 4, 1, true).BackToRow()
                    .NewItem(this.btn_transferenciaMesmoEquipamento, 9, 4, 1, true).BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.te_codigo)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.ck_cancelado, 1, 4, 1, true).SetItemText("Cancelado?").BackToRow()
                    .NewItem(this.ck_podeencerrar, 5, 4, 1, true).SetItemText("Pode encerrar?").BackToRow()
                    .NewItem(this.me_motivo, 9, 8, 2, true).SetItemText("Impedimento de encerramento").BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.te_encerramento, 1, 4, 1, true).SetItemText("Número do encerramento")
                    .BackToRow()
                    .BackToLayoutControl()
                .Build();

            // Current must already be set when the layout is built, because its contract id is
            // used to load the contract here.
            this.Contrato = new ContratoEntity();
            ContratoController contratoController = new ContratoController();
            this.Contrato.contrato = this.Current.contrato;
            this.Contrato = contratoController.RetriveByID(this.Contrato);

            Proposta = new Negocio.PropostaEntity();
            Negocio.PropostaController PropostaController = new Negocio.PropostaController();
            // id_proposta is read with .Value, so the contract must have a proposal for the layout
            // to build.
            Proposta.propostaopcao = Contrato.id_proposta.Value;
            Proposta = PropostaController.RetriveByID(Proposta);
            // The item removal menu entry is added only for business areas that use partial
            // delivery.
            if (Proposta.Negocio.AreaNegocio.usa_entrega_parcial)
            {
                this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_remover_item", "Remover Item", null, this.bt_removerItemOnClick), separator: true);
            }

            return base.LayoutViewEdit;
        }

        /// <summary>
        /// Only the code and the cancelled flag are data-bound; the can-close box, reason memo and
        /// closing number are set by FillInfo.
        /// </summary>
        public override void Bind(ItemContratoEntity a_entity)
        {
            base.Bind(a_entity);
            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.ck_cancelado, "cancelado");
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
        }

        public override void RegisterDetails(ItemContratoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
        }

        /// <summary>
        /// The btn_manutencao null checks skip button and info updates when this runs before
        /// CreateComponents has built the controls.
        /// </summary>
        public override void OnChangedCurrent(ItemContratoEntity entity)
        {
            base.OnChangedCurrent(entity);
            if (this.btn_manutencao != null)
            {
                // Contracts for transfers between branches or for asset sales get all three action
                // buttons disabled. Otherwise each button is enabled only when the item is neither
                // cancelled nor being finalised, for example cancelado false and emfinalizacao
                // true disables them all.
                if (this.Service.ContratoDeTransferenciaEntreFiliais(entity) ||
                    this.Service.ContratoDeVendaDeAtivos(entity))
                    new[] { btn_manutencao, btn_troca, btn_transferenciaMesmoEquipamento }.ToList().ForEach(btn =>
                    {
                        btn.Enabled = false;
                    });
                else
                {
                    this.btn_manutencao.Enabled = !entity.cancelado && !entity.emfinalizacao;
                    this.btn_troca.Enabled = !entity.cancelado && !entity.emfinalizacao;
                    this.btn_transferenciaMesmoEquipamento.Enabled = !entity.cancelado && !entity.emfinalizacao;
                }
            }

            if (this.btn_manutencao != null)
                this.FillInfo(entity);
        }

        /// <summary>
        /// Shows either the can-close check or the list of reasons blocking closure, and disposes
        /// whichever of the two does not apply. The closing number field is disposed when the item
        /// has no closing number.
        /// </summary>
        private void FillInfo(ItemContratoEntity item)
        {
            if (item.passivel_de_encerramento)
            {
                this.me_motivo.Dispose();
                this.ck_podeencerrar.Checked = true;
            }
            else
            {
                // An empty string from the lookup means no open preliminary order; any other value
                // is the order reference quoted in the message.
                string ordemEstaAberta = this.VerificaOSManutencaoAberta(item.numero_serie);
                bool ordemAberta = ordemEstaAberta != "";

                this.ck_podeencerrar.Dispose();
                var id_serie = item.numero_serie ?? "(sem código)";

                // Each tuple pairs a condition with its line, and only the lines whose condition
                // is true are kept, so the header and blank line always appear. An item that is
                // cancelled and has no linked equipment shows the header, the blank line, "Está
                // cancelado" and "Não está vinculado a nenhum equipamento".
                this.me_motivo.Lines =
                    new Tuple<bool, string>[] {
                        new Tuple<bool, string>(true, "Este item não pode ser encerrado porque:"),
                        new Tuple<bool, string>(true, ""),
                        new Tuple<bool, string>(item.possui_encerramento, "  - Possui encerramento"),
                        new Tuple<bool, string>(item.possui_retirada_troca_aberta, "  - Possui retirada ou retirada-troca em aberto"),
                        new Tuple<bool, string>(item.cancelado, "  - Está cancelado"),
                        new Tuple<bool, string>(item.prestes_a_cancelar, "  - Está prestes a cancelar"),
                        new Tuple<bool, string>(!item.possui_equipamento_vinculado, "  - Não está vinculado a nenhum equipamento"),
                        new Tuple<bool, string>(ordemAberta, "  - Não é possível encerrar porque o equipamento " + id_serie + " está com a OS " + ordemEstaAberta + " aberta")
                    }
                    .Where(t => t.Item1)
                    .Select(t => t.Item2).ToArray();
            }

            // A null closing number is treated as empty, so the field is disposed in both cases.
            if ((item.numero_encerramento ?? string.Empty) == string.Empty) this.te_encerramento.Dispose();
            else this.te_encerramento.Text = item.numero_encerramento;
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }

        public override string GetCaption()
        {
            return "Item de Contrato";
        }

        /// <summary>
        /// Returns the client service's result for the contract's client. The handlers treat false
        /// as a defaulting client and stop.
        /// </summary>
        protected bool ValidarClienteInadimplente()
        {
            return new ClienteService().ValidarClienteInadimplente(this.GetCurrent().Contrato.Cliente.id);


        }

        /// <summary>
        /// A missing or empty serial number returns "" without querying, which FillInfo reads as no
        /// open order.
        /// </summary>
        private string VerificaOSManutencaoAberta(string ativocodigo)
        {
            if (ativocodigo == null || ativocodigo == string.Empty)
                return "";
            else
            {
                OrdemServicoController osController = new OrdemServicoController();
                return osController.ExistsOrdemPreliminar(ativocodigo);
            }

        }
    }
}
