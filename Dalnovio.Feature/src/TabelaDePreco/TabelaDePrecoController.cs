/*
 * Sends price table changes to the API and offers the same copy dialog that the category
 * controller uses. Insert and Delete send their request directly, while Update first asks
 * AcessoPerfilUsuarioController whether the user may edit in the Pedidos module and, if not,
 * returns MensagemEdicaoAPI's result without calling the API. The copy dialog validates code and
 * description, calls CriarCopiaTabela, notifies the observer and closes the form.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoController : YodaController<TabelaDePrecoEntity>
    {
        private TabelaDePrecoItemController ControllerItem { get; set; }

        public APIResultSet Insert(TabelaDePrecoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoNovoAPI());
            }
        }

        /// <summary>
        /// Checks the Pedidos module with the Alterar operation; Insert and Delete in this class
        /// make no such check.
        /// </summary>
        public APIResultSet Update(TabelaDePrecoEntity a_entity)
        {
            AcessoPerfilUsuarioController acessoControl = new AcessoPerfilUsuarioController();
            bool result = acessoControl.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Alterar);
            if (!result)
            {
                // The entity is never parsed or sent, and the caller receives this APIResultSet in
                // place of an API response.
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            else
            {
                using (APIController controller = new APIController())
                {
                    return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoAlterarAPI());
                }
            }
        }

        public APIResultSet Delete(TabelaDePrecoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoExcluirAPI());
            }
        }

        /// <summary>
        /// Builds and shows the copy dialog for a_tabelapreco. The work happens in the Confirmar
        /// handler, which closes the form itself only after validation passes.
        /// </summary>
        public void CopiaTabelaPreco(Guid a_tabelapreco, Observer a_Watcher)
        {
            Framework.TableLayoutControl.TableLayoutControlDesigner tabelaView = new Framework.TableLayoutControl.TableLayoutControlDesigner(2, true);
            YodaLayoutView View = new YodaLayoutView();

            TextEdit te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            TextEdit te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            CheckEdit ck_inserirZerado = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_inserirZerado.Checked = true;
            List<TextEdit> componentes = new List<TextEdit>();
            componentes.Add(te_codigo);
            componentes.Add(te_descricao);

            SimpleButton btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Confirmar", new EventHandler(delegate (object Sender, EventArgs e)
            {
                if (Validado(componentes))
                {
                    // Reached only when both text boxes hold a non-empty value, so ToString is not
                    // called on null. NotifyChange and Close follow even when the API reported an
                    // error, since CriarCopiaTabela shows the error and returns normally.
                    CriarCopiaTabela(te_codigo.EditValue.ToString(), te_descricao.EditValue.ToString(), a_tabelapreco, ck_inserirZerado.Checked);
                    a_Watcher.NotifyChange(21);
                    View.MainForm.Close();
                }
            }));

            // Code and description share the first row, and the checkbox and the button share the
            // second.
            tabelaView.GetRow()//Codigo
                      .NewItem(te_codigo, 1, 3, 1)
                      .SetItemText("Código")
                      .BackToRow()

                      //Descricao
                      .NewItem(te_descricao, 4, 9, 1)
                      .SetItemText("Descrição")
                      .BackToRow()
                      .BackToLayoutControl()

                      //Inserir Zerado
                      .GetRow()
                      .NewItem(ck_inserirZerado, 1, 6, 1)
                      .SetItemText("Incluir com valor zerado?")
                      .BackToRow()

                        //Confirmar
                      .NewItem(btn_gerar, 11, 2, 1, false)
                      .SetItemText(string.Empty, false)
                      .BackToRow()

                      .BackToLayoutControl()
                      .Build();

            View.MainForm.Controls.Add(tabelaView.Layout);
            View.MainForm.Text = "Copiar Tabela de Preço";
            View.MainForm.Width = 600;
            View.MainForm.Height = 150;
            View.MainForm.ShowInTaskbar = false;
            View.ShowModal();
        }

        /// <summary>
        /// Finds the price table by id and sends its id as tabelacopiada in a
        /// TabelaDePrecoCopiarAPI, whereas the category controller matches on tabeladepreco. An
        /// error is shown and ends the method before the success message.
        /// </summary>
        private void CriarCopiaTabela(string a_codigo, string a_descricao, Guid a_tabelapreco, bool a_copiarzerado)
        {
            TabelaDePrecoEntity tabela_entity = this.RetriveOne(x => x.id == a_tabelapreco);

            TabelaDePrecoCopiarAPI copiarTabelaPreco = new TabelaDePrecoCopiarAPI();
            copiarTabelaPreco.tabelacopiada = tabela_entity.id;
            copiarTabelaPreco.codigo = a_codigo;
            copiarTabelaPreco.descricao = a_descricao;
            copiarTabelaPreco.copiarzerado = a_copiarzerado;
            using (APIController controller = new APIController())
            {
                APIResultSet csresult = controller.ExecuteAPI(copiarTabelaPreco);

                if (csresult.HasError())
                {
                    csresult.ShowMessageIfHasError();
                    return;
                }
                GUI.InfoMessage("Tabela copiada com Sucesso!");
            }
        }

        /// <summary>
        /// Stops at the first text box that is null or empty and shows a single message naming both
        /// fields; a description made only of spaces, for example, still passes.
        /// </summary>
        private bool Validado(List<TextEdit> componentes)
        {
            foreach (TextEdit item in componentes)
            {
                if (item.EditValue == null || item.EditValue.ToString() == string.Empty)
                {
                    GUI.AlertMessage("Código e Descrição são obrigatórios");
                    return false;
                }
            }

            return true;
        }
    }
}
