/*
 * Edit form for a single project, with a nested EnderecoViewEdit for the principal address shown
 * in a tab. The framework drives it in phases: CreateComponents builds the controls, GetLayout
 * places them, ConfigureLookups wraps the search editors in lookup objects, and Bind links them to
 * entity properties. Each phase relies on the objects the earlier ones made. Picking a client, by
 * closing its popup or pressing Enter, loads that client's principal address into the address
 * controls. Saving goes through Controller.Insert or Controller.Update after GetValidator's checks
 * pass.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.Yoda;

using System.Windows.Forms;

namespace Dalnovio.Feature.Projeto
{
    public class ProjetoViewEdit : YodaViewEdit<ProjetoEntity>
    {
        /// <summary>
        /// Also returned by GetController, so framework reads such as RetriveByID use this same
        /// instance.
        /// </summary>
        private ProjetoController Controller { get; set; }
        private DevExpress.XtraEditors.TextEdit te_codigo_projeto { get; set; }
        private DevExpress.XtraEditors.TextEdit te_nome_projeto { get; set; }
        private DevExpress.XtraEditors.CheckEdit ck_bloqueado { get; set; }
        private DevExpress.XtraEditors.TextEdit te_cliente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_estab { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_endereco_principal { get; set; }
        /// <summary>
        /// Nested editor whose CreateComponents, GetLayout, ConfigureLookups, Bind and
        /// RegisterDefaultEvents are called from the matching methods of this form.
        /// </summary>
        private EnderecoViewEdit EnderecoPrincipalViewLayout { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private EstabelecimentoViewLookup EstabLookup { get; set; }
        private ProjetoViewLookup ProjetoLookup { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_projeto { get; set; }
        private DevExpress.XtraEditors.TextEdit te_projeto { get; set; }
        private Participante.ClienteViewLookup ClienteLookup { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_cliente { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_estab { get; set; }
        public ProjetoViewEdit() : base("No caption defined.")
        {
            // Both objects are made here, so they exist before any framework phase method runs.
            Controller = new ProjetoController();
            EnderecoPrincipalViewLayout = new EnderecoViewEdit();
        }

        public override YodaController<ProjetoEntity> GetController()
        {
            return Controller;
        }
    

        public override void CreateComponents()
        {
            base.CreateComponents();

            te_codigo_projeto = LayoutControlComponentDesigner.TextEdit().Create();
            te_nome_projeto = LayoutControlComponentDesigner.TextEdit().Create();
            // Codigo is capped at 30 characters and nome at 150.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo_projeto, 30);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_nome_projeto, 150);

            le_projeto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // Each search lookup gets a companion text edit; ConfigureLookups pairs them.
            te_projeto = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);

            le_estab = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();


            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // Both Enter and popup close on the client lookup lead to AtualizaEndereco, which may
            // load the client's address.
            this.le_cliente.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AtualizaEndereco);
            this.le_cliente.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.AtualizaEndereco);
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);

            te_estab = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            ck_bloqueado = LayoutControlComponentDesigner.CheckEdit().Create("");

            tp_detalhe_endereco_principal = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Endereço Principal");
            // The nested address controls must exist before GetLayout embeds them and before the
            // validator refers to them.
            EnderecoPrincipalViewLayout.CreateComponents();

        }

        /// <summary>
        /// Only the Return key reacts. The KeyEventArgs is wrapped as the Value of a
        /// CloseUpEventArgs, which lets the other overload tell a keypress apart from a popup
        /// selection.
        /// </summary>
        private void AtualizaEndereco(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.AtualizaEndereco(sender, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(e));
            }
        }
        private void AtualizaEndereco(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            // For a real popup close, the Value is the chosen item. A cancelled close exits here;
            // otherwise the choice is copied into the editor before it is checked. When the call
            // comes from Enter, Value is the KeyEventArgs, and EditValue is left as the lookup
            // resolved it.
            if (((object)e.Value != null) && ((object)e.Value).GetType() != typeof(KeyEventArgs))
            {
                // Cancelled popup: keep the previous value and skip loading the address.
                if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Cancel) { return; }
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = e.Value;
            }

            // An empty selection after Enter means the typed text matched nothing, so the user is
            // warned. An empty popup close (null Value) passes silently.
            if (((object)((DevExpress.XtraEditors.BaseEdit)sender).EditValue == null) || ((object)((DevExpress.XtraEditors.BaseEdit)sender).EditValue).ToString() == string.Empty)
            {
                if (((object)e.Value != null) && ((object)e.Value).GetType() == typeof(KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {
                // A value is present, for example a client picked from the popup, so its address
                // is loaded.
                this.CarregaEndereco();
            }
        }

        /// <summary>
        /// Reads the client currently selected in ClienteLookup and writes its Principal address
        /// into the nested editor's controls, not straight into the entity. If the client has no
        /// such address, the fields are left as they were.
        /// </summary>
        private void CarregaEndereco()
        {
            EnderecoEntity endereco = Controller.GetEnderecoCliente(TipoEndereco.Principal, ClienteLookup.DataSource.GetCurrent().id);
            if (endereco == null)
            {
                return;
            }

            this.EnderecoPrincipalViewLayout.le_tipo_logradouro.Text = endereco.tipologradouro;
            this.EnderecoPrincipalViewLayout.te_logradouro.Text = endereco.logradouro;
            this.EnderecoPrincipalViewLayout.te_numero.Text = endereco.numero;
            this.EnderecoPrincipalViewLayout.te_bairro.Text = endereco.bairro;
            this.EnderecoPrincipalViewLayout.te_cep.Text = endereco.cep;
            // The municipality lookup is set with an entity rebuilt from the address's ibge,
            // cidade and uf, inside UpdateUI on le_municipio.
            var mun = new MunicipioEntity();
            mun.ibge = endereco.ibge;
            mun.nome = endereco.cidade;
            mun.uf = endereco.uf;

            EnderecoPrincipalViewLayout.le_municipio.UpdateUI(() =>
            {
                EnderecoPrincipalViewLayout.MunicipioLookup.SetCurrent(mun);
            });
            this.EnderecoPrincipalViewLayout.cb_uf.Text = endereco.uf;
            this.EnderecoPrincipalViewLayout.te_cidade.Text = endereco.cidade;
            this.EnderecoPrincipalViewLayout.te_complemento.Text = endereco.complemento;
            this.EnderecoPrincipalViewLayout.te_referencia.Text = endereco.referencia;
        }
        /// <summary>
        /// Builds the form in row order: code and name, then parent project, then financial
        /// responsible and establishment, then the blocked flag, and last the detail tab control.
        /// After Build, the address editor's layout is added into its tab.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(6);

            LayoutViewEdit.GetRow()
                            .NewItem(te_codigo_projeto, 1, 3, 1)
                            .SetItemText("Código")
                          .BackToRow()
                          .NewItem(te_nome_projeto, 4, 9, 1)
                           .SetItemText("Nome")
                        
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                           .NewItem(le_projeto, 1, 3, 1)
                            .SetItemText("Projeto Pai")
                         .BackToRow()
                         .NewItem(te_projeto, 4, 9, 1)
                           .SetItemText("Nome")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()                
                            .NewItem(le_cliente, 1, 6, 1)
                             .SetItemText("Responsável Financeiro")
                          .BackToRow()
                          .NewItem(le_estab, 7, 6, 1)
                            .SetItemText("Estabelecimento")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()           
                            .NewItem(ck_bloqueado, 1, 4, 1)
                            .SetItemText("Bloqueado")
                .BackToRow()
                .BackToLayoutControl()                           
                .GetRow()               
                            .NewItem(tc_detalhe)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            GetLayoutDetalheEnderecos();

            return LayoutViewEdit;
        }

        private void GetLayoutDetalheEnderecos()
        {
            // Puts the nested editor's layout panel inside the principal address tab page created
            // in CreateComponents.
            this.tp_detalhe_endereco_principal.Controls.Add(EnderecoPrincipalViewLayout.GetLayout().Layout);

        }

        /// <summary>
        /// Lookups wrap controls made in CreateComponents, and Bind later binds these lookup
        /// objects, so this must run between the two.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            EnderecoPrincipalViewLayout.ConfigureLookups();
            EstabLookup = new EntidadeEmpresarial.EstabelecimentoViewLookup(this, le_estab, te_estab);
            ClienteLookup = new ClienteViewLookup(this, le_cliente, te_cliente);
            // The parent picker lists projects through its own ProjetoViewLookup.
            ProjetoLookup = new ProjetoViewLookup(this, le_projeto, te_projeto);
        }

        public override void OnChangedCurrent(ProjetoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
            // For a new record (null key), the nested editor's municipality lookup is refreshed.
            if (a_entity.KeyIsNull())
            {
                EnderecoPrincipalViewLayout.RefreshMunicipio();
            }
                
            // The form's remove button is hidden on every record change; deletion is offered by
            // ProjetoViewBrowser.
            this.LayoutView.sb_remove.Visible = false;
           
        }

        public override void Bind(ProjetoEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_codigo_projeto, "codigo");
            BindTo(te_nome_projeto, "nome");

            // The lookups are bound to the navigation properties Estabelecimento, Cliente and
            // ProjetoPai, not to the *_id columns.
            BindTo(EstabLookup, "Estabelecimento");
            
            BindTo(ClienteLookup, "Cliente");

            BindTo(ProjetoLookup, "ProjetoPai");
            BindTo(ck_bloqueado, "bloqueado");
            // The address editor binds to EnderecoPrincipal, which the entity constructor and
            // RetriveByID keep non-null.
            EnderecoPrincipalViewLayout.Bind(this, "EnderecoPrincipal");
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            EnderecoPrincipalViewLayout.RegisterDefaultEvents();
        }

        public override void RegisterRequestsActions()
        {
            // Saves go through the API payloads: Insert sends ProjetoNovoAPI and Update sends
            // ProjetoAlterarAPI.
            base.RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as ProjetoEntity); }, YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as ProjetoEntity); }, YodaViewAutoSaveRule.Update);
        }

        public override YodaValidator<ProjetoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Rules are added only when the action is not Delete. Each Push pairs a control with a
            // predicate that is true when the value is invalid, plus the message to show.
            var v = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                v.Push(te_codigo_projeto, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                v.Push(te_nome_projeto, x => x.nome == null || x.nome == string.Empty, "O nome é obrigatório");
                v.Push(le_cliente, x => x.cliente_id == null , "O Resposnável financeiro é obrigatório");
                v.Push(le_estab, x => x.estabelecimento_id == null, "O estabelecimento é obrigatório");
                // The address rules read EnderecoPrincipal fields directly, so they depend on that
                // property never being null.
                v.Push(EnderecoPrincipalViewLayout.le_tipo_logradouro, x => x.EnderecoPrincipal.tipologradouro == null || x.EnderecoPrincipal.tipologradouro == string.Empty, "O tipo logradouro é inválido");
                v.Push(EnderecoPrincipalViewLayout.te_logradouro, x => x.EnderecoPrincipal.logradouro == null || x.EnderecoPrincipal.logradouro == string.Empty, "O logradouro é inválido");
                v.Push(EnderecoPrincipalViewLayout.te_numero, x => x.EnderecoPrincipal.numero == null || x.EnderecoPrincipal.numero == string.Empty, "O número é inválido");
                v.Push(EnderecoPrincipalViewLayout.te_bairro, x => x.EnderecoPrincipal.bairro == null || x.EnderecoPrincipal.bairro == string.Empty, "O bairro é inválido");
                v.Push(EnderecoPrincipalViewLayout.te_cep, x => x.EnderecoPrincipal.cep == null || x.EnderecoPrincipal.cep == string.Empty, "O CEP é inválido");
                v.Push(EnderecoPrincipalViewLayout.le_municipio, x => x.EnderecoPrincipal.ibge == null || x.EnderecoPrincipal.ibge == string.Empty, "O município é obrigatório");
                // Rejects a project that names itself as parent. For example, with projeto = G and
                // projetopai = G the rule fails; with projetopai null, or any key other than G, it
                // passes.
                v.Push(le_projeto, x => (x.projetopai != null && x.projetopai == x.projeto), "Náo é permitido cadastrar uma projeto como pai dele mesma");
            }

            return v;
        }


        public override string GetCaption()
        {
            return "Projeto";
        }


       
    }
}
