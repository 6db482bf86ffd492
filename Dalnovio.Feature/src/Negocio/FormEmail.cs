/*
 * Dialog that collects recipients, subject and body for an email about one record, identified by a
 * Guid and a ModulosIntegracao module. The recipient box starts filled with the address string
 * given to the constructor. Clicking the button checks that all three fields are filled and that
 * each address is well formed. It then passes the email to AreaNegocioController.EnviarEmailCRM
 * and closes the form.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Windows.Forms;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;

namespace Dalnovio.Feature.Negocio
{
    public class FormEmail : System.Windows.Forms.Form
    {
        public Guid Id { get; private set; }
        public ModulosIntegracao Modulo { get; private set; }
        public string Emails { get; private set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private SimpleButton btn_enviaremail { get; set; }
        private TextEdit te_assunto { get; set; }
        private TextEdit te_mensagem { get; set; }
        private TextEdit te_destinatario { get; set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Editors must exist before GetLayout runs, because GetLayout places them into the
        /// designer's rows; the finished layout is added to Controls only after InitializeComponent
        /// has sized the form.
        /// </summary>
        public FormEmail(Guid a_proposta, ModulosIntegracao modulo, string emails)
        {
            this.Id = a_proposta;
            this.Modulo = modulo;
            this.Emails = emails;
            this.StartPosition = FormStartPosition.CenterScreen;

            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            btn_enviaremail = LayoutControlComponentDesigner.Button().CreateSimpleButton("Enviar", this.OnEnviarClick);
            te_assunto = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_assunto, 100);
            te_destinatario = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_destinatario, 250);
            // The caller's address string is only a starting value; what is sent is whatever the
            // box holds at click time.
            te_destinatario.EditValue = Emails;
            te_mensagem = LayoutControlComponentDesigner.MemoEdit().Create();
            GetLayout();
            InitializeComponent();          
            // Must come after InitializeComponent, which assigns its own caption; this line
            // replaces it.
            this.Text = "Envio de email";
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// A failed check returns early and keeps the form open with the user's input intact.
        /// Recipients and subject are trimmed, while the message goes out exactly as typed. No
        /// exception is caught here, so if EnviarEmailCRM throws, Close is never reached.
        /// </summary>
        private void OnEnviarClick(object sender, EventArgs e)
        {
            if (!ValidacaoAplicacao())
            {
                return;
            }

            Email email = new Email();
            email.destinatarios = te_destinatario.Text.Trim();
            email.assunto = te_assunto.Text.Trim();
            email.mensagem = te_mensagem.Text;

            // The using block disposes the controller right after the single send call, even if
            // the call throws.
            using (AreaNegocioController controller = new AreaNegocioController())
            {
                controller.EnviarEmailCRM(this.Modulo, this.Id, email);
            }

            this.Close();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only one error message
        /// appears at a time. The message is not trimmed, so whitespace alone counts as filled.
        /// </summary>
        private bool ValidacaoAplicacao()
        {

            if (string.IsNullOrEmpty(te_destinatario.Text.Trim()))
            {
                GUI.ErrorMessage("O preenchimento do campo 'Destinatários' é obrigatório");
                return false;
            }

            if (string.IsNullOrEmpty(te_assunto.Text.Trim()))
            {
                GUI.ErrorMessage("O preenchimento do campo 'Assunto' é obrigatório");
                return false;
            }

            if (string.IsNullOrEmpty(te_mensagem.Text))
            {
                GUI.ErrorMessage("O preenchimento do campo 'Mensagem' é obrigatório");
                return false;
            }

            return ValidacaoEmail();
        }

        private bool ValidacaoEmail()
        {
            string text = te_destinatario.Text.Replace(";", ",");
            string[] emails = text.Split(',');
            string invalids = "";
            foreach (var item in emails)
            {
                if (!(new EmailAddressAttribute().IsValid(item.Trim())))
                {
                    if (!string.IsNullOrEmpty(invalids))
                    {
                        invalids += ", ";
                    }
                    invalids += item;
                }
            }
            if (!string.IsNullOrEmpty(invalids))
            {
                if (invalids.Contains(","))
                {
                    GUI.AlertMessage("Os endereços de email '" + invalids + "' não são válidos.");
                }
                else
                {
                    GUI.AlertMessage("O endereço de email '" + invalids + "' não é válido.");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds four rows and fills them in order: send button, recipients, subject, then the memo
        /// editor for the message; returns the same designer the constructor created.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(4);
            this.LayoutViewEdit.GetRow().NewItem(this.btn_enviaremail, 1, 3, 1, true).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.te_destinatario, 1, true).SetItemText("Destinatário:", true, false).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.te_assunto, 1, true).SetItemText("Assunto:", true, false).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.te_mensagem, 1, 12, 8, true).SetItemText("Mensagem:", true, false).
                                                  BackToRow().BackToLayoutControl().Build();
            return LayoutViewEdit;
        }

        /// <summary>
        /// Releases the components container when disposing and present, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets size, font scaling and margins and hides the icon; the caption assigned here is
        /// replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 401);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FormEmail";
            this.ShowIcon = false;
            this.Text = "7yus´w";
            this.ResumeLayout(false);
        }
    }
}
