/*
 * Edits an address record. CreateComponents builds the editors, ConfigureLookups attaches the tipo
 * de logradouro, município and país lookups to them, GetLayout places them on seven rows, and Bind
 * links each control to an EnderecoEntity property. The CEP button, or PreencherEndereco, queries
 * ConsultaEnderecoPorCep with the typed CEP and fills logradouro, bairro, UF, cidade and município
 * from the answer. Choosing a município copies its UF, and its name when cidade is empty. The
 * generic Bind lets another edit view host these controls against a nested address property, and
 * saving and deleting go through EnderecoController.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using System.Linq.Expressions;
using Dalnovio.API;

namespace Dalnovio.Feature.InformacaoAdicional
{    
    public class EnderecoViewEdit : YodaViewEdit<EnderecoEntity>
    {
        /// <summary>
        /// Created in the constructor and returned by GetController; the request handlers save and
        /// delete through it.
        /// </summary>
        private EnderecoController Controller { get; set; }
        Dalnovio.Feature.TabelaPadrao.TipoLogradouroViewLookup TipoLogradouroLookup { get; set; }
        public Dalnovio.Feature.TabelaPadrao.MunicipioViewLookup MunicipioLookup { get; set; }
        Dalnovio.Feature.TabelaPadrao.PaisViewLookup PaisLookup { get; set; }
        SimpleButton bt_consultarcep { get; set; }
        public SearchLookUpEdit le_tipo_logradouro { get; set; }
        public TextEdit te_tipo_logradouro { get; set; }
        public TextEdit te_logradouro { get; set; }
        public TextEdit te_numero { get; set; }
        public TextEdit te_complemento { get; set; }
        public TextEdit te_bairro { get; set; }
        public MemoEdit te_referencia { get; set; }
        public TextEdit te_cep { get; set; }
        public SearchLookUpEdit le_municipio { get; set; }
        public TextEdit te_municipio { get; set; }
        public TextEdit te_cidade { get; set; }
        public ComboBoxEdit cb_uf { get; set; }
        public SearchLookUpEdit le_pais { get; set; }
        public TextEdit te_pais { get; set; }


        public EnderecoViewEdit() : base()
        {
            Controller = new EnderecoController();
        }

        public override YodaController<EnderecoEntity> GetController()
        {
            return Controller;
        }

        /// <summary>
        /// Runs the CEP query without a click; the handler ignores its sender and arguments, so
        /// null is passed for both.
        /// </summary>
        public void PreencherEndereco()
        {
            EventConsultarCepOnClick(null, null);
        }

        /// <summary>
        /// Reads the CEP from te_cep, so te_cep must already hold the CEP; the answer's ibge code
        /// decides whether anything is filled.
        /// </summary>
        private void EventConsultarCepOnClick(object sender, EventArgs e)
        {
            var ws = new ConsultaEnderecoPorCep();
            var response = ws.Consultar_v2(te_cep.Text.OnlyNumbers());
            // An empty IBGE code means the municipality was not identified: only an alert is shown
            // and no field changes.
            if (string.IsNullOrEmpty(response.ibge))
            {
                GUI.AlertMessage("Não foi possível identificar o Município");
            } 
            else {
                // The first word of the street name is taken as a candidate tipo de logradouro,
                // e.g. "Rua das Flores" gives "Rua".
                var descricao = response.logradouro.Split(" ".ToCharArray())[0];
                var entityTipo = new YodaRepository<TabelaPadrao.TipoLogradouroEntity>().RetriveOne(x => x.descricao == descricao);
                // When a tipo with exactly that descricao exists it is selected and its prefix is
                // cut from the street, e.g. "Rua das Flores" minus the 3 characters of "Rua",
                // trimmed, leaves "das Flores"; otherwise the whole street goes to te_logradouro
                // and the tipo selection is left as it was.
                if (entityTipo != null)
                {
                    le_tipo_logradouro.EditValue = entityTipo.tipologradouro;
                    te_logradouro.Text = response.logradouro.Remove(0, entityTipo.descricao.Length).TrimStart();
                }
                else
                {
                    te_logradouro.Text = response.logradouro;
                }
                te_bairro.Text = response.bairro;
                cb_uf.Text = response.uf;
                te_cidade.Text = response.localidade;

                // The município lookup gets an entity built from the answer's IBGE code, locality
                // and UF rather than one read from the repository; the SetCurrent call runs
                // through UpdateUI on le_municipio.
                var municipio = new TabelaPadrao.MunicipioEntity();
                municipio.ibge = response.ibge;
                municipio.nome = response.localidade;
                municipio.uf = response.uf;
                le_municipio.UpdateUI(delegate () { MunicipioLookup.SetCurrent(municipio); });
                cb_uf.Text = response.uf;
                te_cidade.Text = response.localidade;
            }
        }

        /// <summary>
        /// Handler for município changes. Nothing happens for a null entity or one without a UF;
        /// otherwise the UF is always replaced, while the name is written only into an empty
        /// te_cidade, so a city the user typed is kept.
        /// </summary>
        private void Inserir_UFCidade(TabelaPadrao.MunicipioEntity a_entity)
        {
            if (a_entity != null && a_entity.uf != null)
            {
                cb_uf.EditValue = a_entity.uf;
                if (te_cidade.EditValue == null || te_cidade.EditValue.ToString() == string.Empty)
                    te_cidade.EditValue = a_entity.nome;
            }
        }

        /// <summary>
        /// The controls must exist before ConfigureLookups hands them to the lookups and before
        /// GetLayout and Bind use them.
        /// </summary>
        public override void CreateComponents()
        {
            le_tipo_logradouro = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_municipio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_pais = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
                      
            te_tipo_logradouro = LayoutControlComponentDesigner.TextEdit().Create();
            te_logradouro = LayoutControlComponentDesigner.TextEdit().Create();
            te_numero = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_numero, 10);
            te_complemento = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_complemento, 60);
            te_bairro = LayoutControlComponentDesigner.TextEdit().Create();
            te_referencia = LayoutControlComponentDesigner.MemoEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_referencia, 150);
            te_cep = LayoutControlComponentDesigner.TextEdit().Create();
            te_municipio = LayoutControlComponentDesigner.TextEdit().Create();
            te_cidade = LayoutControlComponentDesigner.TextEdit().Create();
            te_pais = LayoutControlComponentDesigner.TextEdit().Create();
            // cb_uf lists the UF values and is then disabled, so the UF is set only by the
            // município change handler or the CEP query.
            cb_uf = LayoutControlComponentDesigner.ComboBox().Create<UF>(true);
            bt_consultarcep = LayoutControlComponentDesigner.Button().CreateSimpleButton(a_image: null);

            cb_uf.Enabled = false;
            bt_consultarcep.Text = "...";
            bt_consultarcep.Click += EventConsultarCepOnClick;
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_numero, 10);
            // The CEP mask shows eight digits as 00.000-000; the query passes the text through
            // OnlyNumbers before sending it.
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cep, "00.000-000");
        }

        /// <summary>
        /// Must run after CreateComponents, because the lookups receive its controls, and before
        /// Bind and RegisterDefaultEvents, which use these lookups.
        /// </summary>
        public override void ConfigureLookups()
        {
            TipoLogradouroLookup = new TabelaPadrao.TipoLogradouroViewLookup(this, le_tipo_logradouro, te_tipo_logradouro);
            MunicipioLookup = new TabelaPadrao.MunicipioViewLookup(this, le_municipio, te_municipio);
            PaisLookup = new PaisViewLookup(this, le_pais, te_pais);
        }

        /// <summary>
        /// Binds these controls to properties of a_view's entity. A non-empty a_property prefixes
        /// each path, e.g. "endereco" gives "endereco.logradouro", while an empty one binds
        /// directly, as the Bind override does. The EnderecoEntity instance serves only to take
        /// property names with nameof.
        /// </summary>
        public void Bind<Entity1>(YodaViewEdit<Entity1> a_view, string a_property)
            where Entity1 : YodaEntity, new()
        {
            EnderecoEntity enderecoempresa = new EnderecoEntity();
            var p = a_property == string.Empty ? string.Empty : a_property + ".";

            a_view.BindTo(TipoLogradouroLookup, p + nameof(enderecoempresa.TipoLogradouro));
            a_view.BindTo(MunicipioLookup, p + nameof(enderecoempresa.Municipio));
            a_view.BindTo(PaisLookup, p + nameof(enderecoempresa.Pais));
            a_view.BindTo(te_logradouro, p + nameof(enderecoempresa.logradouro));
            a_view.BindTo(te_numero, p + nameof(enderecoempresa.numero));
            a_view.BindTo(te_complemento, p + nameof(enderecoempresa.complemento));
            a_view.BindTo(te_bairro, p + nameof(enderecoempresa.bairro));
            a_view.BindTo(te_referencia, p + nameof(enderecoempresa.referencia));
            a_view.BindTo(te_cep, p + nameof(enderecoempresa.cep));
            a_view.BindTo(te_cidade, p + nameof(enderecoempresa.cidade));
            a_view.BindTo(cb_uf, p + nameof(enderecoempresa.uf));
        }

        /// <summary>
        /// Runs the base binding first, then binds this view's own controls with no prefix.
        /// </summary>
        public override void Bind(EnderecoEntity a_entity)
        {
            base.Bind(a_entity);
            Bind(this, string.Empty);            
        }

        /// <summary>
        /// NewItem takes a starting column and a span, and each row that gives spans fills twelve
        /// columns, e.g. CEP in 1–3, the button in 4–5, número in 6–8 and bairro in 9–12; the seven
        /// GetRow calls use the seven rows added here.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(7);
            LayoutViewEdit.GetRow()
                .NewItem(le_tipo_logradouro, 1, 6).SetItemText("Tipo de Logradouro")
                .BackToRow()
                .NewItem(te_tipo_logradouro, 7, 6)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_logradouro, 1).SetItemText("Logradouro")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_cep, 1, 3).SetItemText("CEP")
                .BackToRow()
                .NewItem(bt_consultarcep, 4, 2)
                .BackToRow()
                .NewItem(te_numero, 6, 3).SetItemText("Número")
                .BackToRow()
                .NewItem(te_bairro, 9, 4).SetItemText("Bairro")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_complemento, 1, 12).SetItemText("Complemento")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(le_municipio, 1, 6).SetItemText("Município")
                .BackToRow()
                .NewItem(te_municipio, 7, 6)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_cidade, 1, 9).SetItemText("Cidade")
                .BackToRow()
                .NewItem(cb_uf, 10, 3).SetItemText("UF")
                .BackToRow()
                .BackToLayoutControl()                
                .GetRow()
                .NewItem(te_referencia, 1, 12).SetItemText("Referência").SetRowHeight(100)
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            return LayoutViewEdit;
        }

        public void RefreshMunicipio()
        {
        }

        /// <summary>
        /// True only when every checked field is empty; a search lookup counts as empty when it
        /// shows its NullText. Complemento, referência, cidade, UF and país play no part.
        /// </summary>
        public bool FieldsisEmpty()
        {
            return (string.IsNullOrEmpty(le_tipo_logradouro.Text) || le_tipo_logradouro.Text == le_tipo_logradouro.Properties.NullText) &&
                        string.IsNullOrEmpty(te_logradouro.Text) &&
                        string.IsNullOrEmpty(te_numero.Text) &&
                        string.IsNullOrEmpty(te_bairro.Text) &&
                        string.IsNullOrEmpty(te_cep.Text) &&
                        (string.IsNullOrEmpty(le_municipio.Text) || le_municipio.Text == le_municipio.Properties.NullText);
        }

        public override void RegisterRequestsActions()
        {
            // Two save handlers are registered; on Update and Insert the first runs, and Delete runs
            // the handler registered for exactly that rule, so a save writes the address once.
            RegisterRequestEvent((sender) => Controller.Save(sender as EnderecoEntity), YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent((sender) => Controller.Save(sender as EnderecoEntity), YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.Delete);
            RegisterRequestEvent((sender) => Controller.Delete(sender as EnderecoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override string GetCaption()
        {
            return "Cadastro de Endereço";
        }

        /// <summary>
        /// The município handler can be attached only after ConfigureLookups has created
        /// MunicipioLookup.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            MunicipioLookup.RegisterEventOnChanged(Inserir_UFCidade);
        }
    }
}
