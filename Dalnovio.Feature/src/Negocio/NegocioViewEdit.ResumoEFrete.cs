/*
 * Keeps the order edit form's delivery freight and its summary panel in step with the order
 * entity. A change to the delivery CEP is acted on only once the field holds eight digits. It then
 * uses the delivery price table from the lookup in one of two ways: it either sets a freight item
 * and asks the order controller for a per-product freight value, or it reads a flat value for that
 * CEP, and then it recalculates the order totals. RefreshResumo redraws four summary blocks
 * (financial responsible, patient, products and project). Each block shows a warning or ok icon
 * beside a prompt or the chosen record.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.InformacaoAdicional;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : Framework.Yoda.YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Runs on every CEP change and does nothing until the digits-only text is exactly 8
        /// characters long, so "01310-100" goes ahead while partial input is ignored. The delivery
        /// controller is disposed when the handler ends.
        /// </summary>
        private void Cep_OnChange(object sender, EventArgs e)
        {
            using (var ControllerEntrega = new TabelaPrecoDeEntregaItemController())
            {
                // This is null when the lookup has no current table.
                var tabela = ((TabelaPrecoDeEntregaEntity)TabelaPrecoDeEntregaLookup.GetCurrent())?.id;
                var cep = this.EnderecoEntregaViewLayout.te_cep.Text.OnlyNumbers();
                if (cep.Length == 8)
                {
                    if (tabela != null)
                    {
                        // There are two pricing modes. In per-product mode the freight goes
                        // through an item on the order; otherwise the table gives a flat value for
                        // the CEP.
                        if (UtilizaTabelaDePrecoPorProduto)
                        {
                            // Passing the table explicitly makes RetornaItemFrete use it instead
                            // of the table stored on the entity.
                            var item_frete = RetornaItemFrete(ControllerEntrega, tabela);
                            if (item_frete.id != Guid.Empty)
                            {
                                // The item grid is told which item carries the freight before the
                                // controller recalculates.
                                this.ItemViewDetail.ItemFrete = item_frete.id;
                                // When there is no error, the controller returns the recalculated
                                // freight as text in Mensagem.
                                var response = this.Controller.AtualizaValorFretePorProduto(this.Current, item_frete.id);

                                if (response.HasError())
                                    Common.Utils.GUI.ErrorMessage(response.Mensagem);
                                else
                                {
                                    try
                                    {
                                        // The value is parsed with the invariant culture, so
                                        // "125.50" reads as 125.50 on any machine. Text that does
                                        // not parse is swallowed by the empty catch, and the shown
                                        // freight and totals stay as they were.
                                        var t_valor = Convert.ToDecimal(response.Mensagem, System.Globalization.CultureInfo.InvariantCulture);
                                        YodaExtensionControl.UpdateUI(ce_valordeentrega, () => ce_valordeentrega.EditValue = t_valor);
                                        // Totals are recomputed from the current entity only after
                                        // the new freight has been placed in the editor.
                                        AtualizaTotalizadorDePedido(this.GetCurrent());
                                    }
                                    catch { }
                                }
                                // The grid is refreshed whether or not the recalculation
                                // succeeded.
                                this.ItemViewDetail.Refresh();
                            }
                        }
                        else
                        {
                            // In flat mode a return of 0.00 counts as no match and leaves the
                            // existing delivery value alone. For example, a CEP outside every
                            // range keeps the last freight shown.
                            var valor = ControllerEntrega.RetornaValor(this.EnderecoEntregaViewLayout.te_cep.Text.OnlyNumbers(), tabela.Value);
                            if (valor != 0.00M)
                            {
                                YodaExtensionControl.UpdateUI(ce_valordeentrega, () => ce_valordeentrega.EditValue = valor);
                                AtualizaTotalizadorDePedido(this.GetCurrent());
                            }
                        }
                    }
                    else
                    {
                        // With no table on the lookup, per-product mode still tries the table
                        // stored on the entity. It only marks the freight item and recalculates
                        // neither the value nor the totals.
                        if (UtilizaTabelaDePrecoPorProduto)
                        {
                            var item_frete = RetornaItemFrete(ControllerEntrega);
                            if (item_frete != null && item_frete.id != Guid.Empty)
                            {
                                this.ItemViewDetail.ItemFrete = item_frete.id;
                            }
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Finds the delivery table item for the current CEP. The argument takes precedence over
        /// the entity's id_tabela_preco_de_entrega. If neither is present, or the id is Guid.Empty,
        /// it returns null without querying.
        /// </summary>
        private TabelaPrecoDeEntregaItemEntity RetornaItemFrete(TabelaPrecoDeEntregaItemController ControllerEntrega, Guid? a_id_tabela_entrega = null)
        {
            if (this.GetCurrent().id_tabela_preco_de_entrega == null && !a_id_tabela_entrega.HasValue)
                return null;

            var id_tabela = a_id_tabela_entrega.HasValue ? a_id_tabela_entrega.Value : this.GetCurrent().id_tabela_preco_de_entrega.Value;

            if (id_tabela != Guid.Empty)
            {
                var item = ControllerEntrega.RetornaItemTabela(EnderecoEntregaViewLayout.te_cep.Text.OnlyNumbers(),
                                                               id_tabela);

                return item;
            }
            return null;
        }

        public void RefreshResumo(NegocioEntity a_entity)
        {
            // RefreshingResumo is raised for the length of the redraw and lowered at its end.
            RefreshingResumo = true;
            #region responsável financeiro
            if (lc_cliente != null && a_entity != null)
            {               
                // Both the foreign key and the loaded navigation object are checked. An id whose
                // Cliente is not loaded still shows the warning prompt.
                if (a_entity.id_cliente == null || a_entity.id_cliente == Guid.Empty || a_entity.Cliente == null)
                {
                    YodaExtensionControl.UpdateUI(pe_cliente, () => pe_cliente.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Atention());
                    YodaExtensionControl.UpdateUI(lc_cliente, () => lc_cliente.Text = "Selecione o responsável financeiro");
                }
                else
                {
                    YodaExtensionControl.UpdateUI(pe_cliente, () => pe_cliente.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Ok());
                    YodaExtensionControl.UpdateUI(lc_cliente, () =>
                    {
                        lc_cliente.Text = "Responsável financeiro selecionado";
                        // The label shows pessoa and nome on the second line and Documento on the
                        // third.
                        lc_cliente.Text += Environment.NewLine + a_entity.Cliente.pessoa + " - " + a_entity.Cliente.nome;
                        lc_cliente.Text += Environment.NewLine + a_entity.Cliente.Documento;
                    });
                }
            }
            #endregion
            #region paciente
            if (lc_paciente != null)
            { 
                // Uses the same test as the financial block, with pessoafisica as the key and
                // PessoaFisica as the loaded record.
                if (a_entity.pessoafisica == null || a_entity.pessoafisica == Guid.Empty || a_entity.PessoaFisica == null)
                {
                    YodaExtensionControl.UpdateUI(pe_paciente, () => pe_paciente.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Atention());
                    YodaExtensionControl.UpdateUI(lc_paciente, () => lc_paciente.Text = "Selecione o Paciente");
                }
                else
                {
                    YodaExtensionControl.UpdateUI(pe_paciente, () => pe_paciente.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Ok());
                    YodaExtensionControl.UpdateUI(lc_paciente, () =>
                    {
                        lc_paciente.Text = "Paciente Selecionado";
                        lc_paciente.Text += Environment.NewLine + a_entity.PessoaFisica.codigo + " - " + a_entity.PessoaFisica.nome;
                        lc_paciente.Text += Environment.NewLine + a_entity.PessoaFisica.cpf;
                    });
                }
            }
            #endregion
            #region produto
            if (lc_produto != null)
            {
                // The items are fetched for this entity through a short-lived NegocioController.
                using (var ControllerItem = new NegocioController())
                {
                    var ListaItens = ControllerItem.GetItens(a_entity);

                    if (ListaItens != null && ListaItens.Count > 0)
                    {

                        YodaExtensionControl.UpdateUI(pe_produto, () => pe_produto.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Ok());
                        YodaExtensionControl.UpdateUI(lc_produto, () =>
                        {
                            lc_produto.Text = string.Empty;
                            // The header is written only for the first item, while the label is
                            // still empty. With two items the label reads "Produto(s)
                            // selecionado(s) (2):" followed by two "codigo - descricao" lines.
                            ListaItens.ForEach(x =>
                            {
                                if (lc_produto.Text == string.Empty)
                                    lc_produto.Text = string.Format("Produto(s) selecionado(s) ({0}):", ListaItens.Count);

                                lc_produto.Text += Environment.NewLine + x.object_codigo + " - " + x.object_descricao;
                            });
                        });

                    }
                    else
                    {
                        YodaExtensionControl.UpdateUI(pe_produto, () => pe_produto.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Atention());
                        YodaExtensionControl.UpdateUI(lc_produto, () => lc_produto.Text = "Informe os produtos para locação.");
                    }
                }
            }
            #endregion
            #region projeto
            if (lc_projeto != null)
            { 
                // An id without a loaded Projeto still counts as missing. The ok state lists only
                // codigo and nome, with no document line.
                if (a_entity.projeto_id == null || a_entity.projeto_id == Guid.Empty || a_entity.Projeto == null)
                {
                    YodaExtensionControl.UpdateUI(pe_projeto, () => pe_projeto.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Atention());
                    YodaExtensionControl.UpdateUI(lc_projeto, () => lc_projeto.Text = "Selecione o Projeto");
                }
                else
                {
                    YodaExtensionControl.UpdateUI(pe_projeto, () => pe_projeto.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Ok());
                    YodaExtensionControl.UpdateUI(lc_projeto, () =>
                    {
                        lc_projeto.Text = "Projeto Selecionado";
                        lc_projeto.Text += Environment.NewLine + a_entity.Projeto.codigo + " - " + a_entity.Projeto.nome;
                    });
                }
            }
            #endregion
            RefreshingResumo = false;
        }

        /// <summary>
        /// The caption is fixed to "Pedido".
        /// </summary>
        public override string GetCaption()
        {
            return "Pedido";
        }
    }
}
