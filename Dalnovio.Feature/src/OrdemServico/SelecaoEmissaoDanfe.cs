/*
 * Shows the items of a service order that can go on an NFe, each one ticked by default, and lets
 * the user untick some before pressing "Processar". The constructor builds the tree list, which
 * loads the items straight away, so constructing the form can throw. It then lays out the controls
 * and sets the title. Each tree node keeps its entity in Tag, and the checkbox column decides
 * which entities are used. In return-only mode the click handler just stores the selected ids,
 * comma-joined, in osos for the caller. Otherwise it sends them to the API to generate the NFe.
 * The form closes in both cases.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraLayout;

namespace Dalnovio.Feature.OrdemServico
{
    using Framework.Yoda;
    using Dalnovio.API;
    using Dalnovio.Common.Utils;
    using Dalnovio.Feature.source.OrdemServico.exceptions;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.Columns;
    using Dalnovio.Framework.TableLayoutControl;
    using DevExpress.XtraEditors.Repository;

    public partial class SelecaoEmissaoDanfe : Form
    {
        /// <summary>
        /// Field names shared by the column setup, the value order in FillTreelist and the
        /// selection filters; renaming one here keeps them aligned.
        /// </summary>
        private const string columnSelecionado = "selecionado";
        private const string columnProdutoCodigo = "produto_codigo";
        private const string columnProdutoEspecificao = "produto_especificacao";
        private const string columnNumeroSerie = "numero_serie";




        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DevExpress.XtraEditors.DateEdit de_conclusao { get; set; }
        private DevExpress.XtraTreeList.TreeList tl_OrdemServicoObjetoServico { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_aplicar { get; set; }
        private YodaController<OrdemServicoObjetoServicoEntity> OrdemServicoObjetoServicoController { get; set; }
        private OrdemServicoEntity ordemservicoEntity { get; set; }
        /// <summary>
        /// The same flag filters the items loaded in recuperaItens and is passed again to the
        /// generation request, so listing and generation use one setting.
        /// </summary>
        private bool sinal_invertido { get; set; }

        private Guid pedido { get; set; }

        private bool apenas_retornar_osos { get; set; }

        /// <summary>
        /// Stays null unless return-only mode is on and a valid selection is processed; for
        /// selected ids A and B it becomes "A,B".
        /// </summary>
        public string osos { get; set; }

        /// <summary>
        /// Construction throws when there are no eligible items or when the user declines to
        /// continue with items lacking equipment, so callers must expect exceptions before the form
        /// is shown.
        /// </summary>
        public SelecaoEmissaoDanfe(OrdemServicoEntity a_ordemservicoEntity, bool a_sinal_invertido, bool a_apenas_retornar_osos = false)
        {
            this.ordemservicoEntity = a_ordemservicoEntity;
            this.sinal_invertido = a_sinal_invertido;
            this.apenas_retornar_osos = a_apenas_retornar_osos;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Processar", this.OnAplicarClick);
            this.CreateTreeList();
            this.GetLayout();
            this.InitializeComponent();
            if (apenas_retornar_osos)
            {
                // The title is set after InitializeComponent because that method resets Text to an
                // empty string.
                this.Text = "Selecionar itens da OS que serão associados a NFe de Retirada";
            }
            else
            {
                this.Text = "Gerar NFe";
            }

            // The whole layout becomes the form's only added control, after the designer
            // initialisation.
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void CreateTreeList()
        {
            this.tl_OrdemServicoObjetoServico = LayoutControlComponentDesigner.TreeList().Create();
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_OrdemServicoObjetoServico, " ", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_OrdemServicoObjetoServico, "Produto - Código", columnProdutoCodigo, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_OrdemServicoObjetoServico, "Produto - Especificação", columnProdutoEspecificao, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_OrdemServicoObjetoServico, "Equipamento", columnNumeroSerie, true);

            // First() throws if no column has this field name; the columns are created just above,
            // so each lookup finds one.
            var column = this.tl_OrdemServicoObjetoServico.Columns.Where((x) => x.FieldName == columnSelecionado).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            // The selection column gets a check editor and is allowed edit and focus, so the user
            // can toggle it.
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.AllowFocus = true;
            column.OptionsColumn.AllowSize = true;

            column = this.tl_OrdemServicoObjetoServico.Columns.Where((x) => x.FieldName == columnProdutoCodigo).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

            column = this.tl_OrdemServicoObjetoServico.Columns.Where((x) => x.FieldName == columnProdutoEspecificao).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

            column = this.tl_OrdemServicoObjetoServico.Columns.Where((x) => x.FieldName == columnNumeroSerie).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

            // Rows are filled before BestFitColumns so that column widths fit the loaded data.
            this.FillTreelist();

            this.tl_OrdemServicoObjetoServico.BestFitColumns();

            column = this.tl_OrdemServicoObjetoServico.Columns.Where((x) => x.FieldName == columnSelecionado).First();
            // Fixed after best-fitting so the checkbox column keeps its fitted width.
            column.OptionsColumn.FixedWidth = true;
        }

        private void FillTreelist()
        {
            this.OrdemServicoObjetoServicoController = new YodaController<OrdemServicoObjetoServicoEntity>();

            var itens = this.recuperaItens();

            // An empty result stops construction with a plain Exception carrying the message.
            if (itens.Count == 0)
                throw new Exception("Não foram encontrados itens disponíveis para emissão de NFe na OS selecionada.");


            // If any item lacks a serial number, the user is asked. Answering no throws
            // EquipamentoNaoVinculadoException. Answering yes keeps every item, including those
            // without a serial, in the loop below.
            if (itens.Any((i) => string.IsNullOrEmpty(i.Ativo.numero_serie)))
                if (!GUI.QuestionMessage("Existem itens sem equipamento vinculado,\nnão será possível incluí-lo na NFe. \nDeseja continuar?"))
                    throw new EquipamentoNaoVinculadoException();

            foreach (var item in itens)
            {
                // Values follow the column order: selection set to true, so every item starts
                // ticked, then product code, specification and serial number.
                this.tl_OrdemServicoObjetoServico.Nodes.Add(
                    true,
                    item.Produto.codigo,
                    item.Produto.especificacao,
                    item.Ativo.numero_serie
                );

                // The node just appended is the last one; its Tag carries the entity that
                // ItensSelecionados casts back.
                this.tl_OrdemServicoObjetoServico.Nodes[this.tl_OrdemServicoObjetoServico.Nodes.Count - 1].Tag = item;

            }
        }

        private List<OrdemServicoObjetoServicoEntity> recuperaItens()
        {
            // The controller is disposed as soon as the items are returned.
            using (var controller = new OrdemServicoObjetoServicoController())
            {
                return controller.RetornaItensParaDANFE(this.ordemservicoEntity, sinal_invertido);
            }
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            // Commits a checkbox edit still open in the editor, so the last toggle is counted by
            // the checks below.
            this.tl_OrdemServicoObjetoServico.PostEditor();

            // On failed validation the form stays open for the user to tick an item.
            if (!this.ValidacaoAplicacao())
                return;


            using (var controller = new OrdemServicoObjetoServicoController())
            {
                var Itens = this.ItensSelecionados();

                // A comma goes before every id except the first, e.g. ids 1, 2 and 3 give "1,2,3"
                // with no trailing comma.
                var Osos = "";

                foreach (var item in Itens)
                {
                    if (Osos != "")
                    {
                        Osos += ",";
                    }
                    Osos += item.ordemservicoobjetoservico.ToString();
                }

                if (this.apenas_retornar_osos)
                {
                    this.osos = Osos;
                }
                else
                {
                    using (var apiController = new APIController())
                    {
                        // The request is built from the order entity, the joined ids and the same
                        // sinal_invertido used to list the items; the result is shown as an alert
                        // on error or an info message on success.
                        var resultado = apiController.ExecuteAPI(ordemservicoEntity.ParserToOrdemServicoGeraDanfeAPI(Osos, sinal_invertido));

                        if (resultado.HasError())
                        {
                            GUI.AlertMessage(resultado.Mensagem);
                        }
                        else
                        {
                            GUI.InfoMessage("Geração de NFe concluída com sucesso.");
                        }
                    }
                }
            }

            // Reached after either branch, including an API error, so the user cannot retry from
            // this form.
            this.Close();
        }

        private void GerarOS()
        {
            var ItensSelecionados = this.ItensSelecionados();

            var controller = new OrdemServicoController();
        }

        private List<OrdemServicoObjetoServicoEntity> ItensSelecionados()
        {
            var list = new List<OrdemServicoObjetoServicoEntity>();

            // The cast expects every node's selection cell to hold a bool, as seeded with true in
            // FillTreelist.
            foreach (var node in this.tl_OrdemServicoObjetoServico.Nodes.Where((x) => (bool)x.GetValue(columnSelecionado)))
            {
                var entity = (OrdemServicoObjetoServicoEntity)node.Tag;

                list.Add(entity);

            }

            return list;
        }

        private bool ValidacaoAplicacao()
        {
            // Counts ticked nodes with the same filter as ItensSelecionados, so validation and
            // processing agree on the selection.
            var intQtySelecionado = this.tl_OrdemServicoObjetoServico.Nodes.Where((x) => (bool)x.GetValue(columnSelecionado)).Count();


            if (intQtySelecionado == 0)
            {
                GUI.ErrorMessage("Nenhum item selecionado!");
                return false;
            }

            return true;

        }

        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);

            // The first row holds the process button and the second holds the tree list.
            this.LayoutViewEdit.GetRow()
                .NewItem(this.btn_aplicar, 1, 3, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.tl_OrdemServicoObjetoServico, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return this.LayoutViewEdit;
        }

        private void ParserTo()
        {
        }
    }
}
