using Dalnovio.Framework.Yoda;
using System;
using TableLayoutControl = Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Maintenance screen for attribute definitions: product, component group, description, type
    /// and the required and blocked flags.
    /// </summary>
    public class AtributoViewEdit : YodaViewEdit<AtributoEntity>
    {
        //Controller
        #region Controller
        private AtributoController Controller { get; set; }
        #endregion

        #region Atributos/Propriedades

        //Lookups
        private GrupoComponenteViewLookup GrupoComponenteLookup { get; set; }//Grupo Componente
        private ProdutoViewLookup ProdutoLookup { get; set; }//Produto

        public DevExpress.XtraEditors.TextEdit te_descricao { get; set; }//Descrição

        //Grupo Componente
        public DevExpress.XtraEditors.SearchLookUpEdit le_grupocomponente { get; set; }

        //Código do Grupo Componente
        public DevExpress.XtraEditors.TextEdit te_grupocomponente { get; set; }

        //Código do Produto - Pai
        public DevExpress.XtraEditors.SearchLookUpEdit le_produto { get; set; }

        //Tipo do Item  Atributo
        public DevExpress.XtraEditors.ComboBoxEdit cb_tipoatributo { get; set; }

        //Obrigatorio?
        public DevExpress.XtraEditors.CheckEdit ck_obrigatorio { get; set; }

        //Bloqueado?
        public DevExpress.XtraEditors.CheckEdit ck_bloqueado { get; set; }

        //Produto escolhido na tela (fora da aba do produto)?
        public bool EscolheProduto { get; set; }



        #endregion


        public AtributoViewEdit() : base("No caption defined.")
        {
            Controller = new AtributoController();
        }

        #region GetController
        public override YodaController<AtributoEntity> GetController()
        {
            return Controller;
        }
        #endregion


        #region Create Components
        public override void CreateComponents()
        {
            base.CreateComponents();
            te_descricao = TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            cb_tipoatributo = TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<TipoAtributo>(false, true);
            // Subscribed when the component is created so that the visibility of the group and
            // description fields follows the selected type.
            cb_tipoatributo.EditValueChanged += EventTipoAtributoOnChanged;
            

            //Grupo Componente
            le_grupocomponente = TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_grupocomponente = TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);

            //Produto
            le_produto = TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // Under a product (its Atributo tab) the product comes from the bound entity and is
            // only shown; the Atributo screen (AtributoViewBrowser) has it chosen here.
            le_produto.Enabled = EscolheProduto;

            //Obrigatorio e Bloqueado (Implementado segundo modelo windows form)
            ck_obrigatorio = TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_bloqueado = TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
        }
        #endregion

        #region Get Layout
        //Organização dos itens do Lay-Out
        public override TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Five rows; the column ranges are on a 12-column grid, for example 1 to 4 and 5 to 8
            // on the first two rows.
            this.LayoutViewEdit
                .AddRows(5)//Define a quantidade de linha que serão criadas
                .GetRow() //Pega a linha para começar a preencher a mesma, ao final da linha utilizar o Bac To Row (volta a linha para continuar utilizando outros métodos)
                    .NewItem(cb_tipoatributo, 1, 4).SetItemText("Tipo").BackToRow()
                    .NewItem(le_produto, 5, 8).SetItemText("Produto").BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(le_grupocomponente, 1, 4).SetItemText("Grupo Componente").BackToRow()
                    .NewItem(te_grupocomponente, 5, 8).BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_descricao, 1, 12).SetItemText("Descrição").BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(ck_obrigatorio, 1, 12).SetItemText("Obrigatório?").BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(ck_bloqueado, 1, 12).SetItemText("Bloqueado?").BackToRow()
                    .BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
        }
        #endregion

        #region Bind Objects
        //Workfow contexto tela <-> entidade
        public override void Bind(AtributoEntity a_entity)
        {
            // The base bind does not cover the lookups, so each lookup is bound explicitly here to
            // its navigation property.
            base.Bind(a_entity); // Faz a vinculação entre o registro e os componentes automaticamente (exceto os lookups ***Carrega Entity Default***)
            base.BindTo(te_descricao, "descricao");
            base.BindTo(cb_tipoatributo, "tipo");
            // The lookups are created in ConfigureLookups; binding them assumes that has already
            // run before Bind is called.
            base.BindTo(ProdutoLookup, "Produto");
            base.BindTo(GrupoComponenteLookup, "GrupoComponente");
            base.BindTo(ck_obrigatorio, "obrigatorio");
            base.BindTo(ck_bloqueado, "bloqueado");
        }
        #endregion

        #region Register Request/Actions

        //Registro de Eventos (Actions possíveis)
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return Controller.Insert(a_sender as AtributoEntity); }), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return Controller.Update(a_sender as AtributoEntity); }), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return Controller.Delete(a_sender as AtributoEntity); }), YodaViewAutoSaveRule.Delete);
        }
        #endregion

        #region Validator
        //Validar a obrigatoriedade dos campos da Tela
        public override YodaValidator<AtributoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var t_validator = base.GetValidator(a_autoSaveAction);

            // Delete skips the field rules so that an incomplete record can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                t_validator.Push(le_produto, x => (x.id_produto == null || x.id_produto == Guid.Empty), "O produto é obrigatório");

                // The component group is required only for Componente attributes.
                t_validator.Push(le_grupocomponente, x => (x.tipo == TipoAtributo.Componente && (x.id_grupocomponente == null || x.id_grupocomponente == Guid.Empty)), "O grupo de componete é obrigatório");

                //Validação Descrição (So obriga preenchimento se for afirmação)
                t_validator.Push(te_descricao, x => (x.tipo == TipoAtributo.Afirmacao && (x.descricao == null || x.descricao == String.Empty)), "A descrição da afirmação é obrigatória.");
            }
            return t_validator;
        }
        #endregion

        #region Configure LookUps
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // The group lookup fills both the search editor and the code text box; the product
            // lookup has no code box.
            GrupoComponenteLookup = new GrupoComponenteViewLookup(this, this.le_grupocomponente, this.te_grupocomponente);
            ProdutoLookup = new ProdutoViewLookup(this, this.le_produto, null);
        }
        #endregion

        #region Eventos
        //Eventos
        //Grupo do Componente apenas será visualizado se o tipo for Componente (Lógica, quando Afirmação o mesmo não possui informação, sendo assim, não precisa)
        private void EventTipoAtributoOnChanged(Object Sender, EventArgs e)
        {
            // The casts assume the combo always holds a TipoAtributo; a null EditValue would throw
            // during the unboxing.
            this.te_grupocomponente.UpdateUI(() => { ShowHideControl(this.te_grupocomponente, (TipoAtributo)(Sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue != TipoAtributo.Componente); });
            this.le_grupocomponente.UpdateUI(() => { ShowHideControl(this.le_grupocomponente, (TipoAtributo)(Sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue != TipoAtributo.Componente); });
            // The description is shown only for Afirmacao, the one type whose description the
            // validator requires.
            this.te_descricao.UpdateUI(() => { ShowHideControl(this.te_descricao, (TipoAtributo)(Sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue == TipoAtributo.Afirmacao ? false : true); });
            
        }
        #endregion

        //Nome da Tela que será exibido
        public override string GetCaption()
        {
            return "Atributos";
        }
    }
}
