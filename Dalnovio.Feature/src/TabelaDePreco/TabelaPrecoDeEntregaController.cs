/*
 * Sends delivery price table changes to the API and offers a dialog for copying a delivery price
 * table. All three permission checks ask AcessoPerfilUsuarioController about the Pedidos module
 * and return MensagemEdicaoAPI's result instead of calling the API when the answer is no. The copy
 * dialog's Confirmar button validates code and description, sends a TabelaDePrecoEntregaCopiarAPI
 * through CriarCopiaTabela, notifies the observer and closes the form.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    /// <summary>
    /// Insert, Update and Delete check the create, edit and delete permissions.
    /// </summary>
    public class TabelaPrecoDeEntregaController : YodaController<TabelaPrecoDeEntregaEntity>
    {
        public APIResultSet Insert(TabelaPrecoDeEntregaEntity a_entity)
        {
            // The permission is checked before the entity is parsed, so a refused user never
            // reaches ParserToTabelaPrecoDeEntregaNovoAPI or the API.
            if (!new AcessoPerfilUsuarioController().TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Criar))
            {
                // The same MensagemEdicaoAPI result is returned for a refused create, edit or
                // delete.
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaNovoAPI());
            }
        }

        /// <summary>
        /// Needs the Alterar operation; the check and the API call are split by an else, which has
        /// the same effect as the early returns in Insert and Delete.
        /// </summary>
        public APIResultSet Update(TabelaPrecoDeEntregaEntity a_entity)
        {
            AcessoPerfilUsuarioController acessoControl = new AcessoPerfilUsuarioController();
            bool result = acessoControl.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Alterar);
            if (!result)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            else
            {
                using (APIController controller = new APIController())
                {
                    return controller.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaAlterarAPI());
                }
            }
        }

        public APIResultSet Delete(TabelaPrecoDeEntregaEntity a_entity)
        {
            // Needs the Excluir operation on Pedidos; if it is refused, the record is not sent to
            // the API.
            if (!new AcessoPerfilUsuarioController().TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.Excluir))
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaPrecoDeEntregaExcluirAPI());
            }
        }

        /// <summary>
        /// Builds the same dialog as the other price table controllers: two required text boxes, a
        /// zero-value checkbox that starts checked, and a Confirmar button. a_Watcher gets
        /// NotifyChange(21) once the copy call returns.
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
                    // Reached only after Validado, so both EditValue reads are non-null. The copy
                    // itself checks no permission, and the notify and close that follow run even
                    // if the API returned an error.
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
        /// Looks up the delivery table by id and sends that id as tabelacopiada together with the
        /// new code, description and copiarzerado flag. An error result shows its message and skips
        /// the success message.
        /// </summary>
        private void CriarCopiaTabela(string a_codigo, string a_descricao, Guid a_tabelapreco, bool a_copiarzerado)
        {
            TabelaPrecoDeEntregaEntity tabela_entity = this.RetriveOne(x => x.id == a_tabelapreco);

            TabelaDePrecoEntregaCopiarAPI copiarTabelaPreco = new TabelaDePrecoEntregaCopiarAPI();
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
        /// Returns false at the first text box that is null or an empty string, with one message
        /// covering both fields; text made only of spaces counts as filled.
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
