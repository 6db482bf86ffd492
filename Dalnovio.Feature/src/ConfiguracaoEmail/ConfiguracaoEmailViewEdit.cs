/*
 * Edits one e-mail sending configuration in a form. It builds the editors, lays them out in five
 * rows, binds them to entity fields, validates them before insert or update, and sends saves to
 * ConfiguracaoEmailController. When the current entity changes, a new record gets the session
 * user, and an encoded password is decoded into the entity and shown in both password boxes.
 * Choosing no encryption scheme clears and disables the TLS version box. The confirmation box is
 * not bound; validation only compares its text with the entity password.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    public class ConfiguracaoEmailViewEdit : YodaViewEdit<ConfiguracaoEmailEntity>
    {
        /// <summary>
        /// A single controller, created in the constructor, serves GetController and both save
        /// actions.
        /// </summary>
        private ConfiguracaoEmailController Controller { get; set; }

        private TextEdit te_servidor { get; set; }
        private SpinEdit se_porta { get; set; }
        private TextEdit te_usuario { get; set; }
        private TextEdit te_senha { get; set; }
        private TextEdit te_confirmacaosenha { get; set; }
        private CheckEdit ck_autenticacao { get; set; }
        private TextEdit te_nomeremetente { get; set; }
        private TextEdit te_emailremetente { get; set; }
        private ComboBoxEdit cb_esquemacriptografia { get; set; }
        private ComboBoxEdit cb_versaotls { get; set; }
        /// <summary>
        /// Keeps the first non-empty encoded password seen for the current entity, so later changes
        /// of the current entity decode from it rather than from an already decoded value.
        /// </summary>
        private string senha_codificada;
        /// <summary>
        /// The entity senha_codificada was taken from, compared by reference, so another instance
        /// with the same key counts as a different entity.
        /// </summary>
        private ConfiguracaoEmailEntity entidade_codificada;

        public ConfiguracaoEmailViewEdit() : base("No caption defined.")
        {
            this.Controller = new ConfiguracaoEmailController();
        }

        public override YodaController<ConfiguracaoEmailEntity> GetController()
        {
            return Controller;
        }
        
        public override void OnChangedCurrent(ConfiguracaoEmailEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Only a new record with a null key gets the session user here; loaded records keep
            // the value they hold.
            if (entity != null && entity.KeyIsNull())
            {
                entity.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            }

            // The password steps need an entity.
            if (entity == null)
            {
                return;
            }

            // The cached encoded password belongs to one entity; another entity starts afresh.
            if (!ReferenceEquals(entity, entidade_codificada))
            {
                entidade_codificada = entity;
                senha_codificada = null;
            }

            // The cache is filled only while it is empty. For example, the first call caches
            // encoded E and sets senha to plain P. A second call for the same entity keeps E and
            // decodes it again to P, instead of treating P as encoded.
            if (!string.IsNullOrEmpty(entity.senha) && string.IsNullOrEmpty(senha_codificada))
            {
                senha_codificada = entity.senha;
            }

            if (!string.IsNullOrEmpty(senha_codificada))
            {
                entity.senha = MiscelaniaCriprografia.Descodificar(senha_codificada);

                // te_senha stays null until CreateComponents runs, so the editors are updated only
                // once they exist.
                if (te_senha != null)
                {
                    // Both password boxes get the decoded text, so the confirmation check passes
                    // without retyping, and the entity returned by GetCurrent receives it too.
                    te_senha.UpdateUI(new UpdateUIAction(() =>
                    {
                        te_senha.EditValue = entity.senha;
                        te_confirmacaosenha.EditValue = entity.senha;
                        te_senha.Refresh();
                        this.GetCurrent().senha = entity.senha;
                    }));
                }
            }
        }
        
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_usuario = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_usuario, 100);

            this.te_senha = LayoutControlComponentDesigner.TextEdit().Create();
            // Both password boxes mask their input with asterisks.
            this.te_senha.Properties.PasswordChar = '*';

            this.te_confirmacaosenha = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_confirmacaosenha.Properties.PasswordChar = '*';

            this.te_servidor = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_servidor, 100);

            this.se_porta = LayoutControlComponentDesigner.SpinEdit().Create();
            // A limit of 5 characters fits every TCP port number; the highest is 65535.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.se_porta, 5);
            LayoutControlComponentDesigner.SpinEdit().SetAsInteger(this.se_porta);

            this.te_nomeremetente = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_nomeremetente, 100);

            this.te_emailremetente = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_emailremetente, 100);

            this.ck_autenticacao = LayoutControlComponentDesigner.CheckEdit().Create("");

            // The scheme list is built without a blank entry and the TLS list with one, so the TLS
            // version can stay empty. Each scheme change runs OnChangedEsquemaCriptografia.
            this.cb_esquemacriptografia = LayoutControlComponentDesigner.ComboBox().CreateStringMode<EsquemaCriptografia>(includeBlank: false);
            this.cb_esquemacriptografia.EditValueChanged += OnChangedEsquemaCriptografia;

            this.cb_versaotls = LayoutControlComponentDesigner.ComboBox().CreateStringMode<VersaoTLS>(includeBlank: true);
        }

        /// <summary>
        /// A scheme of nenhum, or an empty one, clears the TLS text and disables its box; any other
        /// scheme enables the box and keeps its text.
        /// </summary>
        private void OnChangedEsquemaCriptografia(object sender, EventArgs e)
        {
            // A null EditValue is read as an empty string before Text is checked.
            if (Convert.ToString(cb_esquemacriptografia.EditValue) == EsquemaCriptografia.nenhum.ToString() || cb_esquemacriptografia.Text == string.Empty)
            {
                cb_versaotls.UpdateUI(new UpdateUIAction(() =>
                {
                    cb_versaotls.Text = string.Empty;
                    cb_versaotls.Enabled = false;
                }));
            }
            else
            {
                cb_versaotls.Enabled = true;
            }
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Five rows are added up front, one for each GetRow chain below, and Build runs only
            // after all of them are filled.
            LayoutViewEdit.AddRows(5);

            LayoutViewEdit.GetRow()
                .NewItem(te_servidor, 1, 9, 1).SetItemText("Servidor SMTP", true).BackToRow()
                .NewItem(se_porta, 10, 3, 1).SetItemText("Porta", true).BackToRow()
                .BackToLayoutControl();

            LayoutViewEdit.GetRow()
               .NewItem(cb_esquemacriptografia, 1, 4, 1).SetItemText("Esquema de Criptografia", true).BackToRow()
               .NewItem(cb_versaotls, 5, 3, 1).SetItemText("Versão TLS", true).BackToRow()
               .BackToLayoutControl();

            LayoutViewEdit.GetRow()
               .NewItem(ck_autenticacao, 1, 6, 1).SetItemText("Este servidor requer autenticação", true).BackToRow()
               .BackToLayoutControl();


            LayoutViewEdit.GetRow()
               .NewItem(te_usuario, 1, 6, 1).SetItemText("Usuário", true).BackToRow()
               .NewItem(te_senha, 7, 3, 1).SetItemText("Senha", true).BackToRow()
               .NewItem(te_confirmacaosenha, 10, 3, 1).SetItemText("Confirmação Senha", true).BackToRow()
               .BackToLayoutControl();

            LayoutViewEdit.GetRow()
                .NewItem(te_nomeremetente, 1, 6, 1).SetItemText("Nome Remetente", true).BackToRow()
                .NewItem(te_emailremetente, 7, 6, 1).SetItemText("E-mail do Remetente", true).BackToRow()
                .BackToLayoutControl();


            LayoutViewEdit.Build();

            return LayoutViewEdit;
        }

        public override void Bind(ConfiguracaoEmailEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_servidor, nameof(a_entity.servidor));
            BindTo(se_porta, nameof(a_entity.porta));
            // The Usuário box is bound to login, not to usuario, and te_confirmacaosenha is left
            // unbound.
            BindTo(te_usuario, nameof(a_entity.login));
            BindTo(te_senha, nameof(a_entity.senha));
            BindTo(te_emailremetente, nameof(a_entity.emailremetente));
            BindTo(te_nomeremetente, nameof(a_entity.nomeremetente));
            BindTo(ck_autenticacao, nameof(a_entity.autenticacao));
            BindTo(cb_esquemacriptografia, nameof(a_entity.metodocriptografia));
            BindTo(cb_versaotls, nameof(a_entity.versaotls));
        }

        public override void RegisterRequestsActions()
        {
            // Only insert and update are registered here, and the base registrations are not run.
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as ConfiguracaoEmailEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as ConfiguracaoEmailEntity), YodaViewAutoSaveRule.Update);
        }

        public override YodaValidator<ConfiguracaoEmailEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // The rules apply to every save except delete. Each Push pairs an editor with a
            // predicate that is true when the value is invalid, plus its message.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(te_servidor, x => x.servidor == null || x.servidor == string.Empty, "O servidor é obrigatório");
                validator.Push(se_porta, x => x.porta <= 0, "A porta é obrigatória");
                // Login may be empty; when it is filled it must pass EmailAddressAttribute, so
                // "a@b" passes and "ab" fails.
                validator.Push(te_usuario, x => !string.IsNullOrEmpty(x.login) && !new EmailAddressAttribute().IsValid(x.login), "O usuário informado não é válido");
                validator.Push(te_senha, x => x.senha == null || x.senha == string.Empty, "A senha é obrigatória");
                // This rule reads the editor text, not an entity field. It fails when the text is
                // empty or differs from senha.
                validator.Push(te_confirmacaosenha, x => te_confirmacaosenha.Text == string.Empty || te_confirmacaosenha.Text != x.senha, "Não foi possível confirmar a senha");
                validator.Push(te_nomeremetente, x => string.IsNullOrEmpty(x.nomeremetente), "O nome do remetente é obrigatório");
                validator.Push(te_emailremetente, x => string.IsNullOrEmpty(x.emailremetente), "O email do remetente é obrigatório");
                // A TLS version is required only when a scheme other than nenhum is set. With
                // nenhum or an empty scheme, an empty TLS value passes.
                validator.Push(cb_versaotls, x => !string.IsNullOrEmpty(x.metodocriptografia) && x.metodocriptografia != EsquemaCriptografia.nenhum.ToString() && string.IsNullOrEmpty(x.versaotls), "A versão TLS deve ser preenchida");
                // The sender address has two rules: it is required, and it must be a valid e-mail
                // format.
                validator.Push(te_emailremetente, x => !string.IsNullOrEmpty(x.emailremetente) && !new EmailAddressAttribute().IsValid(x.emailremetente), "O email informado não é válido");
            }

            return validator;
        }

        public override string GetCaption()
        {
            return "Configuração de e-mail";
        }
    }
}
