/*
 * Edit form for a product category (CategoriaProdutoEntity). It holds a parent-category lookup, a
 * code, a description, and a checkbox that enables a product-code prefix typed into a box of at
 * most ten characters. The checkbox handler switches that box between editable and read-only, and
 * clears it when the box is unchecked. The validator requires a prefix only while the flag is on.
 * Insert, update and delete go through CategoriaProdutoController, and after an insert or an
 * update a second handler reloads the parent lookup list while keeping its selection.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Common.Utils;


namespace Dalnovio.Feature.Produto
{
    public class CategoriaProdutoViewEdit : YodaViewEdit<CategoriaProdutoEntity>
    {
        #region Controller

        private CategoriaProdutoController Controller { get; set; }

        #endregion

        #region Lookups

        /// <summary>
        /// Created in ConfigureLookups from the two parent-category controls. Bind, the AfterInsert
        /// and AfterUpdate handlers and RegisterDetailsConstraints all use it, so it must exist
        /// before any of them runs.
        /// </summary>
        CategoriaProdutoViewLookup categoriaprodutosuperiorLookup { get; set; }

        #endregion

        #region Componentes

        public TextEdit te_categoriaprodutosuperior { get; set; }
        public SearchLookUpEdit le_categoriaprodutosuperior { get; set; }
        public TextEdit te_codigo { get; set; }
        public TextEdit te_descricao { get; set; }
        private CheckEdit ck_sugerir_prefixo { get; set; }
        private TextEdit te_prefixo_codigo_produto { get; set; }

        #endregion

        #region Ciclo de Vida

        public CategoriaProdutoViewEdit()
            : base()
        {
            Controller = new CategoriaProdutoController();
        }

        public override YodaController<CategoriaProdutoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_categoriaprodutosuperior = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_categoriaprodutosuperior = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            ck_sugerir_prefixo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            // The handler is subscribed when the checkbox is created, so the prefix box follows
            // every check change for the life of the form.
            ck_sugerir_prefixo.CheckedChanged += new EventHandler(EventSugerirPrefixoCheckedChanged);
            te_prefixo_codigo_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            // The initial read-only state mirrors the current entity's completarcodigoproduto
            // flag. This requires GetCurrent to return an entity while components are being
            // created. Example: a flag of false gives a read-only prefix box until the checkbox is
            // ticked.
            te_prefixo_codigo_produto.ReadOnly = !this.GetCurrent().completarcodigoproduto;
            // The prefix editor is limited to 10 characters.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_prefixo_codigo_produto,10);
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {

            // Four rows: the parent lookup with its text box, the code, the description, and then
            // the checkbox beside the prefix box.
            this.LayoutViewEdit.AddRows(4);

            #region Row 1 e 2 CheckBox

            LayoutViewEdit
                .GetRow()
                    .NewItem(le_categoriaprodutosuperior, 1, 4).SetItemText("Catálogo Pai", true)
                    .BackToRow()
                    .NewItem(te_categoriaprodutosuperior, 5, 8)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                        .NewItem(te_codigo, 1, 12).SetItemText("Código", true)
                        .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                        .NewItem(te_descricao, 1, 12).SetItemText("Descrição", true)
                        .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                        .NewItem(ck_sugerir_prefixo, 1, 4).SetItemText("Sugerir prefixo no código do produto", true)
                        .BackToRow()
                        .NewItem(te_prefixo_codigo_produto, 5, 8).NoSpacing()
                        .BackToRow()
                .BackToLayoutControl()
                .Build();
            #endregion
            return this.LayoutViewEdit;
        }


        public override void Bind(CategoriaProdutoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");
            this.BindTo(categoriaprodutosuperiorLookup, "CategoriaDeProdutoSuperior");
            // The checkbox and the prefix box bind to completarcodigoproduto and sigla, the two
            // properties that the last validation rule reads.
            this.BindTo(ck_sugerir_prefixo, "completarcodigoproduto");
            this.BindTo(te_prefixo_codigo_produto, "sigla");
        }

        public override void RegisterRequestsActions()
        {
            //Insert
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Insert(a_sender as CategoriaProdutoEntity);
                    },
                    YodaViewAutoSaveRule.Insert);

            // AfterInsert handler. It captures the lookup's current value, refreshes the lookup
            // list so the saved category can appear as a choice, and then puts the value back with
            // SetCurrent(..., false). The work runs through the control's UpdateUI, and the
            // handler always reports Codigo "OK".
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        le_categoriaprodutosuperior.UpdateUI(new UpdateUIAction(() =>
                        {
                           object l_cur = categoriaprodutosuperiorLookup.GetCurrent();
                            categoriaprodutosuperiorLookup.Refresh();
                            categoriaprodutosuperiorLookup.SetCurrent(l_cur, false);
                        }));
                        return new APIResultSet() { Codigo = "OK" };
                    },
                    YodaViewAutoSaveRule.AfterInsert);

            //Update
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Update(a_sender as CategoriaProdutoEntity);
                    },
                    YodaViewAutoSaveRule.Update);

            // Same capture, refresh and restore of the parent lookup as after an insert,
            // registered here for AfterUpdate.
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        le_categoriaprodutosuperior.UpdateUI(new UpdateUIAction(() =>
                        {
                            object l_cur = categoriaprodutosuperiorLookup.GetCurrent();
                            categoriaprodutosuperiorLookup.Refresh();
                            categoriaprodutosuperiorLookup.SetCurrent(l_cur, false);
                        }));
                        return new APIResultSet() { Codigo = "OK" };
                    },
                    YodaViewAutoSaveRule.AfterUpdate);

            //Delete
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        // When Codigo is anything other than "OK", its Mensagem is shown in an
                        // error dialog. The result is returned either way, so the framework still
                        // receives the failure.
                        APIResultSet l_resultado = Controller.Delete(a_sender as CategoriaProdutoEntity);
                        if (l_resultado.Codigo != "OK")
                            GUI.ErrorMessage(l_resultado.Mensagem);
                        return l_resultado;
                    },
                    YodaViewAutoSaveRule.Delete);                    
        }

        public override YodaValidator<CategoriaProdutoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validacoes = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                l_validacoes.Push(te_codigo, x => x.codigo == null || x.codigo == String.Empty, "O código é obrigatório");
                l_validacoes.Push(te_descricao, x => x.descricao == null || x.descricao == String.Empty, "A descrição é obrigatória");
                // Flags a category chosen as its own parent: categoriasuperior must be set and
                // equal to categoriadeproduto. A null parent always passes this rule.
                l_validacoes.Push(le_categoriaprodutosuperior, x => x.categoriasuperior != null && x.categoriadeproduto == x.categoriasuperior, "Náo é permitido cadastrar uma categoria como pai dela mesma");
                // With prefix suggestion on, the prefix must not be null or an empty string.
                l_validacoes.Push(te_prefixo_codigo_produto, x => x.completarcodigoproduto && String.IsNullOrEmpty(x.sigla), "Preencha o prefixo para os códigos dos produtos");
            }

            return l_validacoes;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.categoriaprodutosuperiorLookup = new CategoriaProdutoViewLookup(this, le_categoriaprodutosuperior, te_categoriaprodutosuperior);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            CategoriaProdutoEntity l_entrada = new CategoriaProdutoEntity();
            // Adds a constraint named "locacao" to the parent lookup. Its value getter always
            // yields true.
            categoriaprodutosuperiorLookup.PushConstraint(
                "locacao",
                new YodaViewGetCurrentValue(() => { return true; }),
                true);
        }
        #endregion

        #region Eventos
        /// <summary>
        /// When checked, the prefix box becomes editable. When unchecked, it becomes read-only and
        /// its text is emptied, so no prefix is left behind while the suggestion is off.
        /// </summary>
        private void EventSugerirPrefixoCheckedChanged(object sender, EventArgs e)
        {
            if (ck_sugerir_prefixo.Checked)
                te_prefixo_codigo_produto.ReadOnly = false;
            else
            {
                te_prefixo_codigo_produto.ReadOnly = true;
                te_prefixo_codigo_produto.Text = "";
            }
                
        }
        #endregion
    }

}
