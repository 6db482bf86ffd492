/*
 * Edits an early-return record holding order, contract, closure and service-order data, plus a
 * treatment choice, fee value and comment. Each treatment change runs enableFields, which enables
 * the fee only for treatment values of 200 or more. For records that already have a key, it also
 * locks treatment, fee and comment unless livre_edicao is set. Inserts and updates go through the
 * controller, and the validator rules that tie fee and comment to the treatment apply only to
 * inserts. An extra save-button handler writes treatment, fee and comment into the current entity
 * and closes the main form once the record has a key.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class DevolucaoAntecipadaViewEdit : YodaViewEdit<DevolucoesAntecipadasEntity>
    {
        DevolucoesAntecipadasController Controller { get; set; }

        private DevExpress.XtraEditors.TextEdit te_numero_pedido { get; set; }

        private DevExpress.XtraEditors.DateEdit de_data_pedido { get; set; }

        private DevExpress.XtraEditors.DateEdit de_prazo_minimo_devolucao { get; set; }

        private DevExpress.XtraEditors.TextEdit te_numero_contrato { get; set; }
        
        private DevExpress.XtraEditors.TextEdit te_numero_encerramento { get; set; }

        private DevExpress.XtraEditors.DateEdit de_data_encerramento { get; set; }

        private DevExpress.XtraEditors.TextEdit te_numero_os { get; set; }

        private DevExpress.XtraEditors.ComboBoxEdit cb_tratamento { get; set; }

        private DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        private DevExpress.XtraEditors.DateEdit de_data_pagamento { get; set; }

        private DevExpress.XtraEditors.MemoEdit me_comentario { get; set; }

        /// <summary>
        /// Defaults to false in the constructor; while false, enableFields locks treatment, fee and
        /// comment on records that already have a key.
        /// </summary>
        public bool livre_edicao { get; set; }

        /// <summary>
        /// Runs whenever the treatment combo's selected value changes, so the enabled state of the
        /// fee follows the selection.
        /// </summary>
        private void EventTratamentoOnChange(object Sender, System.EventArgs e)
        {
            enableFields();
        }

        public DevolucaoAntecipadaViewEdit() : base("No caption defined.") {
            Controller = new DevolucoesAntecipadasController();
            livre_edicao = false;
        }

        public override string GetCaption()
        {
            return "Tratamento de Devolução Antecipada";
        }

        public override void RegisterRequestsActions()
        {
            // Insert and update each call their own controller method, wrapped in
            // YodaViewAutoSaveAction.
            RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Insert(a_sender as DevolucoesAntecipadasEntity)), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Update(a_sender as DevolucoesAntecipadasEntity)), YodaViewAutoSaveRule.Update);
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_numero_pedido = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The date editors are created disabled, so their bound dates are shown but cannot be
            // edited on this form.
            de_data_pedido = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_data_pedido.Enabled = false;
            de_prazo_minimo_devolucao = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_prazo_minimo_devolucao.Enabled = false;
            te_numero_contrato = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_numero_encerramento = LayoutControlComponentDesigner.TextEdit().Create(false);
            de_data_encerramento = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_data_encerramento.Enabled = false;
            te_numero_os = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The combo items come from the TipoTratamentoCobranca type; enableFields and
            // Sb_save_Click read each item's Value as an int.
            cb_tratamento = LayoutControlComponentDesigner.ComboBox().Create<TipoTratamentoCobranca>(false, true);
            cb_tratamento.SelectedValueChanged += new System.EventHandler(this.EventTratamentoOnChange);
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            // Starts disabled; only enableFields turns it on, once a treatment value of 200 or
            // more is selected.
            ce_valor.Enabled = false;
            me_comentario = LayoutControlComponentDesigner.MemoEdit().Create();

            SetCloseAfterInsert();
            // This handler runs in addition to the framework's own save action. It copies the
            // values into the current entity and closes the form once the record has a key.
            LayoutView.sb_save.Click += Sb_save_Click;
        }

        private void Sb_save_Click(object sender, System.EventArgs e)
        {
            // The selected item's Value is unboxed to int and then cast to the enum. When nothing
            // is selected, the entity keeps its current treatment.
            if(cb_tratamento.EditValue != null)
                GetCurrent().tratamento = (TipoTratamentoCobranca)(int)(cb_tratamento.SelectedItem as DevExpress.XtraEditors.Controls.ComboBoxItem).Value;
            // The typed fee is kept only for TaxaCobrada, and every other treatment stores 0. For
            // example, with TaxaLiberada and 50 typed in, valor becomes 0.
            if (GetCurrent().tratamento == TipoTratamentoCobranca.TaxaCobrada)
                GetCurrent().valor = (double)ce_valor.Value;
            else
                GetCurrent().valor = 0d;
            GetCurrent().comentario = me_comentario.Text;
            // The main form is closed only when the record has a key, so a new record the
            // framework's save refused (validation or persistence error) stays open for correction.
            if (!GetCurrent().KeyIsNull())
                LayoutView.MainForm.Close();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Items sit on a twelve-column row: the first row places four items of span 3 at
            // columns 1, 4, 7 and 10, and the comment spans all twelve.
            LayoutViewEdit.AddRows(4);
            LayoutViewEdit
                .GetRow()
                    .NewItem(te_numero_pedido, 1, 3)
                        .SetItemText("Pedido", true)
                    .BackToRow()
                    .NewItem(de_data_pedido, 4, 3)
                        .SetItemText("Data", true)
                    .BackToRow()
                    .NewItem(de_prazo_minimo_devolucao, 7, 3)
                        .SetItemText("Prazo Min Devolução", true)
                    .BackToRow()
                    .NewItem(te_numero_contrato, 10, 3)
                        .SetItemText("Contrato", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_numero_encerramento, 1, 3)
                        .SetItemText("Encerramento", true)
                    .BackToRow()
                    .NewItem(de_data_encerramento, 4, 3)
                        .SetItemText("Data", true)
                    .BackToRow()
                    .NewItem(te_numero_os, 7, 3)
                        .SetItemText("OS Retirada", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(cb_tratamento, 1, 6)
                        .SetItemText("Tratamento", true)
                    .BackToRow()
                    .NewItem(ce_valor, 7, 3)
                        .SetItemText("Valor", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(me_comentario, 1, 12)
                        .SetItemText("Comentário", true)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();

            return base.GetLayout();
        }

        public override void Bind(DevolucoesAntecipadasEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_numero_pedido, "numero_pedido");
            BindTo(de_data_pedido, "data_pedido");
            BindTo(de_prazo_minimo_devolucao, "prazo_minimo_devolucao");
            // The contract number editor is bound to the entity's codigo property.
            BindTo(te_numero_contrato, "codigo");
            BindTo(te_numero_encerramento, "numero_encerramento");
            BindTo(de_data_encerramento, "data_encerramento");
            BindTo(te_numero_os, "numero_os");
            BindTo(cb_tratamento, "tratamento");
            BindTo(ce_valor, "valor");
            BindTo(me_comentario, "comentario");
        }

        public override Framework.Yoda.YodaValidator<DevolucoesAntecipadasEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var _validator = base.GetValidator(a_autoSaveAction);
            // These rules are added for any save rule other than Update, so edits to existing
            // records skip them.
            if (!(a_autoSaveAction == YodaViewAutoSaveRule.Update))
            {
                // Rejects a charged fee that is not positive; for example, TaxaCobrada with valor
                // 0 fails with this message.
                _validator.Push(ce_valor, x => x.tratamento == TipoTratamentoCobranca.TaxaCobrada && x.valor <= 0, "O valor da taxa deve ser maior que zero.");
                // A waived fee needs a comment, and an empty string is treated the same as null.
                _validator.Push(me_comentario, x => x.tratamento == TipoTratamentoCobranca.TaxaLiberada && (x.comentario == null || x.comentario.Length == 0), 
                    "O comentário é obrigatório quando há liberação da taxa.");
                // Applies to every treatment at or above TaxaCobrada in enum order and requires a
                // fee value to be present.
                _validator.Push(ce_valor, x => x.tratamento >= TipoTratamentoCobranca.TaxaCobrada && x.valor == null, "Preencha a taxa definida.");
            }
            return _validator;
        }

        /// <summary>
        /// Recomputes the enabled state of the fee and, for records with a key, of the treatment
        /// and comment editors, based on the current combo selection.
        /// </summary>
        public void enableFields()
        {
            var existe_registro = !GetCurrent().KeyIsNull();
            // With no treatment selected, the fee is cleared and disabled, and the lock for
            // existing records is not applied in this branch.
            if (cb_tratamento.SelectedItem == null)
            {
                ce_valor.EditValue = null;
                ce_valor.Enabled = false;
            }
            else
            {
                // Treatments below 200 clear the fee and disable it, while 200 or above keep the
                // value and enable it. For example, 150 gives a cleared, disabled fee and 200
                // gives an editable one.
                if ((int)(cb_tratamento.SelectedItem as DevExpress.XtraEditors.Controls.ComboBoxItem).Value < 200)
                    ce_valor.EditValue = null;
                ce_valor.Enabled = (int)(cb_tratamento.SelectedItem as DevExpress.XtraEditors.Controls.ComboBoxItem).Value >= 200;
                // An existing record without livre_edicao has treatment, fee and comment all
                // disabled, which overrides the enable set just above.
                if (existe_registro && !livre_edicao)
                {
                    ce_valor.Enabled = false;
                    cb_tratamento.Enabled = false;
                    me_comentario.Enabled = false;
                }
            }
        }
    }
}
