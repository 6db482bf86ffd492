/*
 * Builds the edit form for a TabelaPrecoDeEntregaItemEntity: a description, an initial and final
 * CEP, a price, and a tab holding a product detail view constrained to the current item's id. Each
 * time the current record changes, a configuration flag is read and the price editor is shown or
 * hidden by it. The validator checks the price only while that editor is visible. It also requires
 * eight digits per CEP bound and a final CEP not below the initial one. Insert, update and delete
 * go to one controller made in the constructor.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemViewEdit : YodaViewEdit<TabelaPrecoDeEntregaItemEntity>
    {
        private TabelaPrecoDeEntregaItemController Controller { get; set; }

        private DevExpress.XtraEditors.TextEdit te_cep_inicial { get; set; }

        private DevExpress.XtraEditors.TextEdit te_cep_final { get; set; }

        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        private DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        private TabelaPrecoDeEntregaItemProdutoViewBrowerEditDetail TabelaPrecoDeEntregaItemProdutoViewDetail { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_geral { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }

        public override void OnChangedCurrent(TabelaPrecoDeEntregaItemEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Read again on every current-record change, defaulting to "False". bool.Parse accepts
            // only true or false text, in any letter case, and throws FormatException on anything
            // else.
            bool UsaConfiguracaoPorProduto = bool.Parse(new ConfiguracoesController()
                                                                .getConfiguration(
                                                                    LocacoesConfig.UtilizaTabelaDePrecoPorProduto,
                                                                    false.ToString(),
                                                                    Aplicacoes.dalvanixLocacoes)
                                                                );

            // Guards calls made before CreateComponents has created ce_valor.
            if (this.ce_valor != null)
            {
                this.ce_valor.UpdateUI(() => 
                {
                    // Hiding this editor also switches off the price rule, since that rule tests
                    // ce_valor.Visible.
                    this.ShowHideControl(ce_valor, UsaConfiguracaoPorProduto);
                });
            }
        }

        public TabelaPrecoDeEntregaItemViewEdit()
            : base()
        {
            this.Controller = new TabelaPrecoDeEntregaItemController();

            // Created once, so RegisterDetails and RegisterDetailsConstraints work on this same
            // detail instance.
            this.TabelaPrecoDeEntregaItemProdutoViewDetail = new TabelaPrecoDeEntregaItemProdutoViewBrowerEditDetail();
        }

        public override YodaController<TabelaPrecoDeEntregaItemEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Tabela de Preço";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            
            this.te_cep_inicial = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_cep_final = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();

            this.tc_geral = LayoutControlComponentDesigner.TabControl().Create();

            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Itens");

            // The mask 00.000-000 has eight digit positions, matching the validator's required
            // OnlyNumbers() length of 8.
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cep_inicial, "00.000-000");
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cep_final, "00.000-000");
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);

            this.LayoutViewEdit.GetRow()
                          .NewItem(this.te_descricao, 1).SetItemText("Descrição")
                    .BackToRow().
                BackToLayoutControl();

            // CEP Inicial, CEP Final and Preço start at columns 1, 5 and 9, each four wide, ending
            // at column 12.
            this.LayoutViewEdit.GetRow()
                              .NewItem(this.te_cep_inicial, 1, 4).SetItemText("CEP Inicial")
                        .BackToRow().NewItem(this.te_cep_final, 5, 4).SetItemText("CEP Final")
                        .BackToRow().NewItem(this.ce_valor, 9, 4).SetItemText("Preço")
                .BackToRow().
            BackToLayoutControl();

            //----------------------------------------------------------
            this.LayoutViewEdit.GetRow()
                              .NewItem(this.tc_geral, 1)
                    .BackToRow().
            BackToLayoutControl().Build();

            //----------------------------------------------------------
            return base.GetLayout();
        }

        public override void Bind(TabelaPrecoDeEntregaItemEntity a_entity)
        {
            base.Bind(a_entity);

            // Bindings use property-name strings, so entity renames are not caught at compile
            // time.
            this.BindTo(ce_valor, "valor");
            this.BindTo(te_cep_inicial, "cep_inicial");
            this.BindTo(te_cep_final, "cep_final");
            this.BindTo(te_descricao, "descricao");
        }

        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(a_sender => this.Controller.Insert(a_sender as TabelaPrecoDeEntregaItemEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(a_sender => this.Controller.Update(a_sender as TabelaPrecoDeEntregaItemEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent(a_sender => this.Controller.Delete(a_sender as TabelaPrecoDeEntregaItemEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<TabelaPrecoDeEntregaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<TabelaPrecoDeEntregaItemEntity> Validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Null, empty, or an OnlyNumbers() length other than 8 all fail, so one
                // "obrigatório" message covers both missing and malformed CEPs.
                Validator.Push(te_cep_inicial, x => x.cep_inicial == null || x.cep_inicial == string.Empty || x.cep_inicial.OnlyNumbers().Length != 8, "O CEP Inicial é obrigatório");
                Validator.Push(te_cep_final, x => x.cep_final == null || x.cep_final == string.Empty || x.cep_final.OnlyNumbers().Length != 8, "O CEP Final é obrigatório");
                // string.CompareTo compares the stored text using the current culture, not numeric
                // values. An equal final CEP passes because only a result below zero fails, and a
                // non-null final against a null initial compares greater and passes.
                Validator.Push(te_cep_final, x => x.cep_final != null && x.cep_final.CompareTo(x.cep_inicial) < 0, "O CEP Final deve ser maior que o inicial");
                // Reads the control, not the entity: a zero or negative price fails only while
                // ce_valor is visible, so it depends on OnChangedCurrent having set visibility.
                Validator.Push(ce_valor, x => x.valor <= 0 && ce_valor.Visible, "O Preço é obrigatório");
                // Only null or empty fails; whitespace passes.
                Validator.Push(te_descricao, x => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
            }
            return Validator;
        }
        
        public override void RegisterDetails(TabelaPrecoDeEntregaItemEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_itens, this.TabelaPrecoDeEntregaItemProdutoViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            var auxTabelaDePrecoDeEntregaItemProduto = new TabelaPrecoDeEntregaItemProdutoEntity();
            // The instance only supplies the name id_tabela_preco_de_entrega_item via nameof. The
            // current item's id is read when the lambda runs, not at registration.
            this.TabelaPrecoDeEntregaItemProdutoViewDetail.PushConstraint(nameof(auxTabelaDePrecoDeEntregaItemProduto.id_tabela_preco_de_entrega_item), () => this.GetCurrent().id);
        }
    }
}
