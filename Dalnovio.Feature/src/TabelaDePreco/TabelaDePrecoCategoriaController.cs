/*
 * Sends price table category and category item changes to the API and offers a dialog for copying
 * a price table. Each insert, update or delete method turns the entity into its request model with
 * a ParserTo method and runs it through a new APIController, which the using block disposes once
 * the result is returned; no permission is checked here. CopiaTabelaPreco builds the dialog, and
 * its Confirmar button runs Validado, then CriarCopiaTabela, then notifies the observer and closes
 * the form, in that order.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoCategoriaController : YodaController<TabelaDePrecoCategoriaEntity>
    {
        private TabelaDePrecoItemController ControllerItem { get; set; }

        /// <summary>
        /// Returns the APIResultSet as the API gave it, so any error is left for the caller to
        /// check.
        /// </summary>
        public APIResultSet Insert(TabelaDePrecoCategoriaEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaNovoAPI());
            }
        }

        public APIResultSet Update(TabelaDePrecoCategoriaEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaAlterarAPI());
            }
        }

        public APIResultSet Delete(TabelaDePrecoCategoriaEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaExcluirAPI());
            }
        }

        public APIResultSet DeleteItem(TabelaDePrecoCategoriaItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaItemExcluirAPI());
            }
        }

        public APIResultSet InsertItem(TabelaDePrecoCategoriaItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaItemNovoAPI());
            }
        }

        public APIResultSet UpdateItem(TabelaDePrecoCategoriaItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoCategoriaItemAlterarAPI());
            }
        }


        /// <summary>
        /// a_tabelapreco is captured by the button handler and used only when Confirmar passes
        /// validation; this method itself sends nothing to the API.
        /// </summary>
        public void CopiaTabelaPreco(Guid a_tabelapreco, Observer a_Watcher)
        {
            TableLayoutControlDesigner tabelaView = new TableLayoutControlDesigner(2, true);
            YodaLayoutView View = new YodaLayoutView();

            TextEdit te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            TextEdit te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            CheckEdit ck_inserirZerado = LayoutControlComponentDesigner.CheckEdit().Create("");
            // Starts checked, so by default copiarzerado goes to the API as true; only the two
            // text boxes are added to the list that Validado checks.
            ck_inserirZerado.Checked = true;
            List<TextEdit> componentes = new List<TextEdit>();
            componentes.Add(te_codigo);
            componentes.Add(te_descricao);

            SimpleButton btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Confirmar", new EventHandler(delegate (object Sender, EventArgs e)
            {
                if (Validado(componentes))
                {
                    // Reached only after Validado has rejected a null or empty value, so ToString
                    // is not called on null. The notify and close that follow run whether or not
                    // the copy succeeded, because CriarCopiaTabela reports an API error only by
                    // showing its message and then returns normally.
                    CriarCopiaTabela(te_codigo.EditValue.ToString(), te_descricao.EditValue.ToString(), a_tabelapreco, ck_inserirZerado.Checked);
                    a_Watcher.NotifyChange(21);
                    View.MainForm.Close();
                }
            }));

            // Builds two rows: code and description on the first, and the zero-value checkbox and
            // the Confirmar button on the second; BackToLayoutControl leaves the current row so
            // that GetRow can start the next one.
            tabelaView.GetRow()
                      //Codigo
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
        /// Looks up the category whose tabeladepreco equals a_tabelapreco and sends a
        /// TabelaDePrecoCopiarAPI that names that table as tabelacopiada, together with the new
        /// code, description and zero-value flag. On error the API message is shown and the success
        /// message is skipped.
        /// </summary>
        private void CriarCopiaTabela(string a_codigo, string a_descricao, Guid a_tabelapreco, bool a_copiarzerado)
        {

            TabelaDePrecoCategoriaEntity tabela_entity = this.RetriveOne(x => x.tabeladepreco == a_tabelapreco);

            TabelaDePrecoCopiarAPI copiarTabelaPreco = new TabelaDePrecoCopiarAPI();
            copiarTabelaPreco.tabelacopiada = tabela_entity.tabeladepreco;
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
        /// Checks the boxes in list order and stops at the first one whose value is null or an
        /// empty string, showing one shared message. For example, code "A1" with an empty
        /// description fails on the second box, while a value made only of spaces passes.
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
