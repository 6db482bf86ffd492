/*
 * Builds the tab layouts of the business-proposal edit view, binds its editors to entity
 * properties, and runs two modal dialogs: one creates a new proposal version and one applies a
 * discount. The layout methods share one pattern: a TableLayoutControlDesigner is built through a
 * fluent chain of GetRow, NewItem and BackToRow/BackToLayoutControl calls, and the finished Layout
 * is added to a tab page. Each layout method reads control fields that must already exist when it
 * runs. Bind then connects those same control fields to the current NegocioEntity, and the dialogs
 * read and change that entity through GetCurrent/SetCurrent.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using Npgsql;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {




        /// <summary>
        /// Lays out the general-data tab row by row. In each NewItem call the second and third
        /// arguments give a starting column and a width. Most rows fill columns 1 to 12: for
        /// example, 1+4 and 5+8, or four items of width 3 starting at 1, 4, 7 and 10. Each lookup
        /// editor is followed by a text editor placed beside it without a caption.
        /// </summary>
        private void GetLayoutGeralDadosGerais()
        {

            LayoutGeralDadosGerais = new TableLayoutControlDesigner(17, true);

            // A chain that ends a row must return to the designer with BackToLayoutControl before
            // GetRow opens the next row. Build is called once, at the very end, after every row
            // has been declared.
            LayoutGeralDadosGerais.
            GetRow().
                NewItem(le_cliente, 1, 4, 1).
                 SetItemText("Responsável Financeiro", true, false).
                BackToRow()
                .NewItem(te_cliente, 5, 8, 1)
            .BackToRow().
            BackToLayoutControl().
            GetRow().
            NewItem(te_mensagem_de_alerta, 1, 12, 1).
                 SetItemText("Mensagem de Alerta (Cliente)", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(le_pessoafisica, 1, 4, 1).
                 SetItemText("Paciente", true, false).
            BackToRow().
            NewItem(te_pessoafisica, 5, 8, 1).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(le_projeto, 1, 4, 1).
            SetItemText("Projeto", true, false).
            BackToRow().
            NewItem(te_projeto, 5, 8, 1).
            BackToRow().
            BackToLayoutControl().

                GetRow().
            NewItem(te_pessoafisica_mensagem_de_alerta, 1, 12, 1).
                 SetItemText("Mensagem de Alerta (Paciente)", true, false).
            BackToRow().

            BackToLayoutControl().
            GetRow().
            NewItem(de_conclusao, 1, 3, 1).
                 SetItemText("Início de Contrato", true, false).
            BackToRow().
            NewItem(this.de_datavencimento, 4, 3, 1).
                 SetItemText("Data de Vencimento", true, false).
            BackToRow().
            NewItem(this.le_tabela_de_preco, 7, 3, 1).
                 SetItemText("Tabela de Preço Produto", true, false).
            BackToRow().
            NewItem(this.le_tabela_preco_categoria, 10, 3, 1).
                 SetItemText("Tabela de Preço Categoria", true, false).
            BackToRow().
            BackToLayoutControl().
            GetRow().
            NewItem(de_datadeentrega, 1, 3, 1).
                 SetItemText("Data de Entrega", true, false).
            BackToRow().
            NewItem(cb_periodo, 4, 3, 1).
                 SetItemText("Período", true, false).
            BackToRow().
            NewItem(ce_valordeentrega, 7, 3, 1).
                 SetItemText("Valor de entrega", true, false).
            BackToRow().
            NewItem(de_prazo_minimo_devolucao, 10, 3, 1).
                 SetItemText("Prazo mínimo devolução", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(le_tabela_preco_de_entrega, 1, 4, 1).
                 SetItemText("Tabela de Entrega", true, false).
            BackToRow().
            NewItem(te_tabela_preco_de_entrega, 5, 5, 1).
            BackToRow().
            NewItem(cb_tipoValor, 10, 3, 1).
                 SetItemText("Tipo Valor", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(le_formapagamentoprimeiralocacao, 1, 4, 1).
                 SetItemText("Forma Pagamento", true, false).
            BackToRow().
            NewItem(te_formapagamentoprimeiralocacao, 5, 5, 1).
            BackToRow().
            NewItem(se_dia_inicio_referencia, 10, 3, 1).
                 SetItemText("Dia referência", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(se_prazo_locacao, 1, 4, 1).
            SetItemText("Prazo de locação (em meses)", true, false).
            BackToRow().
             NewItem(le_modelocontrato, 5, 5, 1).
                 SetItemText("Modelo Contrato", true, false).
            BackToRow().
            NewItem(this.te_modelocontrato, 10, 3, 1).
            BackToRow().

            BackToLayoutControl().

            GetRow().
            NewItem(te_nome_obra, 1, 12, 1).
                 SetItemText("Nome da Obra", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(me_observacaodeentrega, 1, 12, 2).
                 SetItemText("Observação", true, false).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(LayoutControlComponentDesigner.LabelControl().Create(false), 1, 1, 1).
            BackToRow().
            BackToLayoutControl().

            GetRow().
            NewItem(le_modalidadedepagamento, 1, 4, 1).
            SetItemText("Modalidade de Pagamento", true, false).
            BackToRow().

            BackToLayoutControl().Build();

            // The built layout is only visible once its Layout control is added to the tab page.
            // Without this line the designer's work would produce nothing on screen.
            this.tp_geral_dadosgerais.Controls.Add(this.LayoutGeralDadosGerais.Layout);
        }

        /// <summary>
        /// Lays out the complement tab on a single row: the proposal attachment field in columns 1
        /// to 8, then the add button in columns 9 and 10 and the remove button in columns 11 and
        /// 12.
        /// </summary>
        private void GetLoyoutGeralComplemento()
        {
            LayoutGeralComplemento = new TableLayoutControlDesigner(1, true);

            LayoutGeralComplemento
            .GetRow()
            .NewItem(te_arquivo_proposta, 1, 8, 1).SetItemText("Anexo de proposta personalizada", true, false)
            .BackToRow()
            .NewItem(btn_arquivo_proposta_adicionar, 9, 2, 1)
            .BackToRow()
            .NewItem(btn_arquivo_proposta_remover, 11, 2, 1)
            .BackToRow()
            .BackToLayoutControl()
            .Build();

            tp_complemento.Controls.Add(LayoutGeralComplemento.Layout);
        }

        /// <summary>
        /// Event handler that first asks the user to confirm the operation, because the current
        /// proposal becomes read-only afterwards. It then opens a modal form where the next version
        /// number is shown read-only and a description can be typed in.
        /// </summary>
        void GeraVersao(Object Sender, EventArgs e)
        {

            // If the user declines, the method returns before any form is built and nothing is
            // queried or saved.
            if (Dalnovio.Common.Utils.GUI.QuestionMessage("Ao criar uma nova versão, a proposta atual se torna somente leitura e você passará a editar uma nova." + Environment.NewLine + "Deseja realmente prosseguir?") == false)
            {
                return;
            }

            System.Windows.Forms.Form frm = new Form();
            frm.Text = "Gerar Versão de Proposta";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MaximizeBox = false;
            frm.MinimizeBox = false;

            SimpleButton btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Gerar", null);
            SimpleButton btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar", null);
            TextEdit te_versao = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_versao.ReadOnly = true;

            // The current entity is captured here only to count the existing versions. The Gerar
            // click handler reads GetCurrent again at click time.
            NegocioEntity Neg = this.GetCurrent();

            // Loads every version whose documento_id matches the current document. The count of
            // those versions determines the proposed number.
            var versoes = new YodaRepository<NegocioVersaoEntity>(a_view: false).RetriveAll(a_where: x => x.documento_id == Neg.documento);
            // The next version number is the existing count plus one. For example, with two stored
            // versions the field shows "3"; with none it shows "1".
            te_versao.Text = ((versoes.Count() + 1)).ToString();

            TextEdit te_descricao = LayoutControlComponentDesigner.MemoEdit().Create();
            btn_cancelar.Click += (a, b) => { frm.Close(); };
            // Assembles the version entity from the dialog fields and from the current proposal's
            // billing and delivery addresses, then passes it to Controller.GeraVersao.
            btn_gerar.Click += (a, b) =>
            {
                NegocioVersaoEntity neg = new NegocioVersaoEntity();
                neg.descricao = te_descricao.Text;
                neg.numero = te_versao.Text;
                neg.documento_id = this.GetCurrent().documento;

                // The billing address is reloaded by its key. The loaded object then has its key
                // replaced with a fresh Guid, so the version's address object carries a key
                // different from the proposal's. If no address is found, an empty address with a
                // new key is used instead.
                var endereco_id = GetCurrent().Proposta.EnderecoCobranca.endereco;
                neg.EnderecoCobranca = new EnderecoController().RetriveOne(x => x.endereco == endereco_id);

                if (neg.EnderecoCobranca == null)
                {
                    neg.EnderecoCobranca = new EnderecoEntity();
                    neg.EnderecoCobranca.endereco = Guid.NewGuid();
                }
                else
                {
                    neg.EnderecoCobranca.endereco = Guid.NewGuid();
                }


                // The same variable is reused for the delivery address key, and the delivery
                // address is handled in the same way as the billing address.
                endereco_id = GetCurrent().Proposta.EnderecoEntrega.endereco;
                neg.EnderecoEntrega = new EnderecoController().RetriveOne(x => x.endereco == endereco_id);

                if (neg.EnderecoEntrega == null)
                {
                    neg.EnderecoEntrega = new EnderecoEntity();
                    neg.EnderecoEntrega.endereco = Guid.NewGuid();
                }
                else
                {
                    neg.EnderecoEntrega.endereco = Guid.NewGuid();
                }

                // On success the dialog closes and the popup menu is rebuilt for the current
                // entity. On an exception only the message is shown, and the dialog stays open so
                // the user can try again.
                try
                {
                    Controller.GeraVersao(neg);
                    Dalnovio.Common.Utils.GUI.InfoMessage("Versão gerada com sucesso.");
                    frm.Close();
                    CarregaMenuPopUp(base.GetCurrent(), new AreaNegocioEstadoEntity());
                }
                catch (Exception ex)
                {
                    Dalnovio.Common.Utils.GUI.ErrorMessage(ex.Message);
                }
            };

            // The dialog layout has three rows: the number, a description memo with its row height
            // set to 80, and the two buttons splitting columns 1 to 6 and 7 to 12. Passing empty
            // text with false to SetItemText leaves the buttons without a caption.
            TableLayoutControlDesigner table = new TableLayoutControlDesigner(3, true);
            table
            .GetRow()
                .NewItem(te_versao, 1, 3, 1)
                    .SetItemText("Número", true, false)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(te_descricao, 1, 12, 1)
                    .SetItemText("Descrição", true, false)
                    .SetRowHeight(80)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(btn_gerar, 1, 6, 1)
                    .SetItemText("", false, false)
                .BackToRow()
                .NewItem(btn_cancelar, 7, 6, 1)
                    .SetItemText("", false, false)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            // The dialog is fixed at 350 by 240 pixels and centred on the screen. The fixed border
            // and the disabled maximize and minimize buttons keep that size.
            frm.Width = 350;
            frm.Height = 240;



            frm.StartPosition = FormStartPosition.CenterScreen;

            frm.Controls.Add(table.Layout);
            frm.Load += (a, b) => {
                te_numero.Focus();
            };


            // ShowDialog blocks until the form closes, so the version is saved, if at all, from
            // inside the Gerar click handler and not after this call.
            frm.ShowDialog();
        }








        /// <summary>
        /// Lays out the summary tab as four rows with the same shape. Each row has a picture editor
        /// in columns 1 and 2, a label in columns 3 to 10, and a button in columns 11 and 12, for
        /// product, client, project and patient.
        /// </summary>
        private void GetLayoutGeralResumo()
        {

            // A new memo editor is assigned to this field here. The same field is placed in the
            // general-data layout and bound in Bind, so the control instance the field holds when
            // those methods run is the one that is laid out and bound.
            this.me_observacaodeentrega = LayoutControlComponentDesigner.MemoEdit().Create();

            this.LayoutGeralResumo = new TableLayoutControlDesigner(6, true);
            this.LayoutGeralResumo.GetRow()
                .NewItem(this.pe_produto, 1, 2, 1)
            .BackToRow()
                .NewItem(this.lc_produto, 3, 8, 1)
            .BackToRow()
                .NewItem(this.bt_produtoadd, 11, 2, 1)
            .BackToRow()
            .BackToLayoutControl()

            .GetRow()
                .NewItem(this.pe_cliente, 1, 2, 1)
            .BackToRow()
                .NewItem(this.lc_cliente, 3, 8, 1)
            .BackToRow()
                .NewItem(this.bt_clientesearch, 11, 2, 1)
            .BackToRow()
            .BackToLayoutControl()

            .GetRow()
                .NewItem(this.pe_projeto, 1, 2, 1)
            .BackToRow()
                .NewItem(this.lc_projeto, 3, 8, 1)
            .BackToRow()
                .NewItem(this.bt_projetosearch, 11, 2, 1)
            .BackToRow()
            .BackToLayoutControl()

            .GetRow()
                .NewItem(this.pe_paciente, 1, 2, 1)
            .BackToRow()
                .NewItem(this.lc_paciente, 3, 8, 1)
            .BackToRow()
                .NewItem(this.bt_pacientesearch, 11, 2, 1)
            .BackToRow()
            .BackToLayoutControl()



            .Build();

            this.tp_geral_resumo.Controls.Add(this.LayoutGeralResumo.Layout);

        }

        /// <summary>
        /// Lays out the items tab. The discount button sits in columns 1 to 3 and the discount
        /// label in columns 4 to 12, with the items panel on the full-width row below them.
        /// </summary>
        private void GetLayoutItens()
        {

            var layout = new TableLayoutControlDesigner(2, true);
            // The label gets a bold 10-point font in its current font family, and it grows
            // vertically inside the layout control. Its starting text shows a zero discount until
            // MontaTelaDesconto replaces it.
            lc_desconto.Font = new Font(lc_desconto.Font.FontFamily, 10, FontStyle.Bold);
            lc_desconto.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            lc_desconto.Text = "Desconto aplicado: 0,00";
            lc_desconto.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lc_desconto.AutoSizeInLayoutControl = true;
            layout
            .GetRow()
             .NewItem(btn_aplicar_desconto, 1, 3 , 1)
             .SetItemText("", false, false)
             .BackToRow()
             .NewItem(lc_desconto, 4, 9, 1)
             .SetItemText("", false, false)
            .BackToRow()
            .BackToLayoutControl()
            .GetRow()
            .NewItem(panel_itens, 1, 12, 1)
             .SetItemText("", false, false)
            .BackToRow()
            .BackToLayoutControl()
            .Build();

            this.tp_detalhe_item.Controls.Add(layout.Layout);
        }

        /// <summary>
        /// Places the assembly-item panel across all twelve columns of a single row on its own tab.
        /// </summary>
        private void GetLayoutItemMontagem()
        {

            var layout = new TableLayoutControlDesigner(2, true);

            layout
            .GetRow()
            .NewItem(panel_itemMontagem, 1, 12, 1)
            .SetItemText("", false, false)
            .BackToRow()
            .BackToLayoutControl()
            .Build();

            this.tp_detalhe_itemMontagem.Controls.Add(layout.Layout);
        }

        /// <summary>
        /// Shows a modal dialog where the user chooses between a percentage or a fixed-value
        /// discount and types an amount. After the dialog closes, the discount is applied to the
        /// current proposal, the proposal is saved, and the items view and order totals are
        /// refreshed.
        /// </summary>
        private void MontaTelaDesconto()
        {

            Form frm = new Form();
            frm.Text = "Desconto";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MaximizeBox = false;
            frm.MinimizeBox = false;

            CalcEdit ce_desconto = new CalcEdit();

            SimpleButton btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar", null);
            SimpleButton btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar", null);

            // Only the Aplicar button sets this flag. Closing the dialog with Cancelar or the
            // window's close button leaves it false, so no discount is applied.
            bool informou = false;
            btn_cancelar.Click += (a, b) => frm.Close();
            btn_aplicar.Click += (a, b) =>
            {
                informou = true;
                frm.Close();
            };

            TableLayoutControlDesigner layout2 = new TableLayoutControlDesigner(3, true);
            // The items are added in this order, which fixes the indexes: 0 is Porcentagem and 1
            // is Valor. The check after the dialog relies on these indexes.
            RadioGroup radioGroup = LayoutControlComponentDesigner.RadioGroup().Create(2);
            RadioGroupItem tipo_porcentagem = LayoutControlComponentDesigner.RadioGroupItem().Create("Porcentagem");
            RadioGroupItem tipo_valor = LayoutControlComponentDesigner.RadioGroupItem().Create("Valor");
            LayoutControlComponentDesigner.RadioGroup().AddControl(radioGroup, tipo_porcentagem);
            LayoutControlComponentDesigner.RadioGroup().AddControl(radioGroup, tipo_valor);

            layout2
            .GetRow()
                .NewItem(radioGroup, 1, 12, 1)
                    .SetItemText("Tipo de desconto", true, false)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(ce_desconto, 1, 6, 1)
                    .SetItemText("", false, false)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(btn_aplicar, 1, 6, 1)
                    .SetItemText("", false, false)
                .BackToRow()
                .NewItem(btn_cancelar, 7, 6, 1)
                    .SetItemText("", false, false)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            // Preselects Porcentagem, so the dialog never opens with no type selected.
            radioGroup.SelectedIndex = 0;
            frm.Height = 200;

            frm.Height = 200;
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Controls.Add(layout2.Layout);
            frm.Load += (a, b) => { ce_desconto.Focus(); };
            // Execution pauses here until the dialog closes. The code below then reads the editor
            // values the user left in the dialog.
            frm.ShowDialog();

            if (informou)
            {
                NegocioEntity negocio = this.GetCurrent();
                // In Valor mode the typed amount becomes the discount directly, without rounding.
                if (radioGroup.SelectedIndex == 1)//Valor
                    negocio.desconto_total = Convert.ToDouble(ce_desconto.Value);
                else//Porcentagem
                {
                    // In percentage mode the discount is taken from the proposal total returned by
                    // RecuperaValorTotalPropostaPorFamilia and rounded to two decimals. For
                    // example, a total of 1500.00 at 10% gives 1500 × 10 / 100 = 150.00.
                    decimal valor = new PropostaItemFaturamentoController().RecuperaValorTotalPropostaPorFamilia(negocio.documento);
                    decimal valorDesconto = (valor * ce_desconto.Value) / 100;
                    negocio.desconto_total = Math.Round( Convert.ToDouble(valorDesconto),2);
                }

                if(!negocio.desconto_total.HasValue)
                {
                    GUI.AlertMessage("Informe o valor do desconto!");
                    return;
                }

                // The discount is granted through the offer-item controller before the view is
                // updated. The label then shows the discount with two decimals, for example
                // "Desconto total: 150.00", using the current culture's separator.
                PropostaItemOfertaController controller = new PropostaItemOfertaController();
                controller.ConcedeDesconto(negocio);
                lc_desconto.Text = "Desconto total: " + negocio.desconto_total.Value.ToString("F2");
                
                // The property is written on the view's current entity and the modified entity is
                // set back as current. Then an Update auto-save is forced, so the discount is
                // persisted without the user saving manually.
                this.GetCurrent().SetPropertyValue("desconto_total", negocio.desconto_total);
                this.SetCurrent(negocio);
                this.ForceRequestAction(YodaViewAutoSaveRule.Update);
                
                // Refreshes the items grid and recomputes the order totals from the now-current
                // entity, so the screen reflects the discount that was just granted.
                this.ItemViewDetail.Refresh();
                this.AtualizaTotalizadorDePedido(GetCurrent());
                GUI.InfoMessage("Desconto Aplicado!");
            }

        }

        /// <summary>
        /// Lays out the post-processing summary tab with the summary grid spanning all twelve
        /// columns of its only row.
        /// </summary>
        private void GetLayoutGeralResumo_PosProcessamento()
        {

            this.LayoutGeralResumo_Pos = new TableLayoutControlDesigner(1, true);
            this.LayoutGeralResumo_Pos.GetRow()
                .NewItem(this.grid_resumo, 1, 12, 1)
            .BackToRow()

            .BackToLayoutControl()

            .Build();

            this.tp_geral_resumo_pos.Controls.Add(this.LayoutGeralResumo_Pos.Layout);

        }




        /// <summary>
        /// The address tabs get their layouts from the two address view-layout objects rather than
        /// from a designer built here. Their bindings are attached in Bind.
        /// </summary>
        private void GetLayoutDetalheEnderecos()
        {
            this.tp_detalhe_endereco_entrega.Controls.Add(this.EnderecoEntregaViewLayout.GetLayout().Layout);
            this.tp_detalhe_endereco_cobranca.Controls.Add(this.EnderecoCobrancaViewLayout.GetLayout().Layout);
        }

        /// <summary>
        /// The base class binds first, and then each editor is tied to a property path of the
        /// entity.
        /// </summary>
        public override void Bind(NegocioEntity a_entity)
        {

            base.Bind(a_entity);

            this.BindTo(this.te_numero, "numero");
            this.BindTo(this.te_contrato, "numero_contrato");
            this.BindTo(this.te_nome_obra, "nome_obra");
            this.BindTo(this.de_inicio, "dataemissao");
            this.BindTo(this.de_conclusao, "datadonegocio");
            this.BindTo(this.ce_valorestimado, "valordonegocio");
            this.BindTo(this.ce_percentual, "percentualdonegocio");
            this.BindTo(this.EstabelecimentoLookup, "Estabelecimento");
            this.BindTo(this.EstabelecimentoSolicitanteLookup, "EstabelecimentoSolicitante");
            this.BindTo(this.AreaNegocioLookup, "AreaNegocio");
            this.BindTo(this.AreaNegocioEstadoLookup, "AreaNegocioEstado");
            this.BindTo(this.ClienteLookup, "Cliente");
            this.BindTo(this.TabelaDePrecoLookup, "TabelaDePreco");
            this.BindTo(this.TabelaPrecoCategoriaLookup, "TabelaPrecoCategoria");
            this.BindTo(this.ProjetoLookup, "Projeto");
            this.BindTo(this.PessoaFisicaLookup, "PessoaFisica");
            this.BindTo(this.ce_processa_primeira_renovacao, "processa_primeira_renovacao");
            this.BindTo(this.ce_processa_primeira_locacao, "processa_primeira_locacao");
            this.BindTo(this.de_datavencimento, "datavencimento");
            this.BindTo(this.ck_os_virtual, "os_virtual");
            this.BindTo(this.ck_autorizacao_pendente, "autorizacao_pendente");
            this.BindTo(this.ck_gerar_titulo_periodo, "gerar_titulo_periodo");
            this.BindTo(this.ck_itens_variaveis, "itens_variaveis");
            this.BindTo(this.VendedorLookup, "Vendedor");
            this.BindTo(this.de_validade, "data_validade");
            this.BindTo(this.ce_comissao, "comissao_vendedor");
            this.BindTo(this.me_complemento, "complemento");
            // Dotted paths bind into related entities. For example, the attachment field shows
            // ArquivoProposta.nome_arquivo, and the alert-message fields show
            // Cliente.mensagem_de_alerta and PessoaFisica.mensagem_de_alerta.
            this.BindTo(this.te_imagem_complemento, "ImagemComplemento.descricao");
            this.BindTo(this.te_arquivo_proposta, "ArquivoProposta.nome_arquivo");

            this.BindTo(this.cb_tipoValor, "tiponegociopedido");
            this.BindTo(this.se_dia_inicio_referencia, "diainicioreferencia");
            this.BindTo(this.te_mensagem_de_alerta, "Cliente.mensagem_de_alerta");
            this.BindTo(this.te_pessoafisica_mensagem_de_alerta, "PessoaFisica.mensagem_de_alerta");

            // datas entrega
            this.BindTo(this.de_prazo_minimo_devolucao, "prazo_minimo_devolucao");
            this.BindTo(this.de_datadeentrega, "datadeentrega_retirada");
            this.BindTo(this.cb_periodo, "periodoentrega_retirada");
            this.BindTo(this.ce_valordeentrega, "valordeentrega");
            this.BindTo(this.me_observacaodeentrega, "observacaodeentrega");
            this.BindTo(this.TabelaPrecoDeEntregaLookup, "TabelaPrecoDeEntrega");

            this.BindTo(this.FormaPagamentoLookup, "FormaPagamentoPrimeiraLocacao");


            this.BindTo(this.ModeloContratoLookup, "ModeloContrato");

            // The address layouts bind to the proposal's delivery and billing address
            // sub-entities, the same addresses GeraVersao copies into a version.
            this.EnderecoEntregaViewLayout.Bind(this, "Proposta.EnderecoEntrega");
            this.EnderecoCobrancaViewLayout.Bind(this, "Proposta.EnderecoCobranca");
            this.BindTo(this.se_prazo_locacao, "prazo_locacao");
        }

    }

}
