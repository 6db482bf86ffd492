namespace Dalnovio.Feature.Contrato
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using System.Data.OleDb;
    using Dalnovio.Common.Utils;
    using Dalnovio.Common.Database;
    using System.IO;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Framework.TableLayoutControl;
    using ClosedXML.Excel;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Menu;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraGrid.Views.Base;
    using Dalnovio.Framework.TableLayoutControl;
    using Dalnovio.Feature.EntidadeEmpresarial;
    using Dalnovio.Feature.Contrato;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.Controls;
    using Dalnovio.Common.Utils;
    using DevExpress.Utils.Menu;
    using Dalnovio.Framework.TableLayoutControl;
    using Dalnovio.Common.Utils;
    using System.IO;
    using Newtonsoft.Json.Linq;
    using Dalnovio.Common.Database;
    using Dalnovio.API;
    using Npgsql;

    public class EmitirFaturasLocacaoManualLote : Form
    {

        #region atributos
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private DevExpress.XtraEditors.DateEdit de_previsao { get; set; }
        private TreeList tl_fatura { get; set; }
        private SimpleButton btn_aplicar { get; set; }
        private SimpleButton btn_carregar_itens { get; set; }
        private SearchLookUpEdit le_estabelecimento { get; set; }

        private const string columnSelecionado = "selecionado";
        private const string columnContrato = "fatura";
        private const string columvalor = "valor";
        private const string columnPrevisao = "data_previsao_locacao";
        private const string columnNumeroTitulo = "numero_serie";
        private const string columnVencimento = "codigo_equipamento";
        private const string columnDataQuitacao = "data_ultima_baixa";

        private Guid estabelecimento { get; set; }
        
        private EstabelecimentoSimpleViewLookup EstabelecimentoLookup { get; set; }
        
        private Guid pedido { get; set; }
        #endregion

        public EmitirFaturasLocacaoManualLote()
        {
            this.StartPosition = FormStartPosition.CenterScreen;

            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            this.btn_aplicar = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Emitir", OnAplicarClick);
            this.btn_carregar_itens = Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Carregar Faturas", OnCarregarFaturasClick);
            this.de_previsao = Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
            this.le_estabelecimento = Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.EstabelecimentoLookup = new EstabelecimentoSimpleViewLookup(new Framework.Yoda.YodaViewEdit<EstabelecimentoSimpleEntity>(), this.le_estabelecimento, null);
            this.EstabelecimentoLookup.Init();
            this.le_estabelecimento.UpdateUI(() => {
                this.EstabelecimentoLookup.Refresh();
            });

            CreateTreeList(); //Componente de faturas

            GetLayoutViagem(); //Layout

            InitializeComponent();

            this.Text = "Emissão em lote de fatura de locação manual";
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        private TreeListColumn getColumn(string colName)
        {
            return tl_fatura.Columns.Where(x => x.FieldName == colName).First();
        }

        private void OnCarregarFaturasClick(object sender, EventArgs e)
        {
            object o = EstabelecimentoLookup.GetCurrent();
            if (o != null)
            {
                EstabelecimentoSimpleEntity n = (EstabelecimentoSimpleEntity)o;
                this.estabelecimento = n.estabelecimento;

                int num_faturas = FillTreelist();
                tl_fatura.BestFitColumns();
                getColumn(columnSelecionado).OptionsColumn.FixedWidth = true;
                if (num_faturas <= 0)
                {
                    GUI.AlertMessage("Não foram encontradas faturas não emitidas para o estabelecimento selecionado.");
                } else {

                    this.tl_fatura.MouseClick -= Tl_itens_MouseClick;
                    this.tl_fatura.MouseClick += Tl_itens_MouseClick;
                }
            } else {
                GUI.AlertMessage("Selecione um estabelecimento para carregar os dados.");
            }
        }
        
        private void CreateTreeList() {
            this.tl_fatura = Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().Create();

            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, " ... ", columnSelecionado, true);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, "Contrato", columnContrato, true);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, "Vencimento", columnVencimento, true);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, "Data Quitação", columnDataQuitacao, true);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, "Número Título", columnNumeroTitulo, true);
            Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_fatura, "Valor", columvalor, true);

            //Configura a coluna de seleçao
            TreeListColumn c = this.tl_fatura.Columns.Where(x => x.FieldName == columnSelecionado).First();
            c.ColumnEdit = Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            c.OptionsColumn.AllowEdit = true;
            c.OptionsColumn.AllowFocus = true;
            c.OptionsColumn.AllowSize = true;
            c.ImageIndex = 0;
            c.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;


            //Configura a coluna de contrato como textedit
            c = this.tl_fatura.Columns.Where(x => x.FieldName == columnContrato).First();
            c.ColumnEdit = Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewTextEdit("");
            c.OptionsColumn.AllowSize = true;

            //Configura a coluna de valor como calcEdit
            c = this.tl_fatura.Columns.Where(x => x.FieldName == columvalor).First();
            c.ColumnEdit = Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewCalcEdit();
            c.OptionsColumn.AllowSize = true;

            //Configura a coluna de número do título como textedit
            c = this.tl_fatura.Columns.Where(x => x.FieldName == columnNumeroTitulo).First();
            c.ColumnEdit = Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewTextEdit("");
            c.OptionsColumn.AllowSize = true;

            new List<TreeListColumn>(this.tl_fatura.Columns.Where(col => new List<string> { columnVencimento, columnDataQuitacao }.Contains(col.FieldName))).ForEach(col =>
            {
                col.ColumnEdit = Framework.TableLayoutControl.LayoutControlComponentDesigner.Repository().NewDateEdit("");
                col.OptionsColumn.AllowSize = true;
            });

            FillTreelist();
            this.tl_fatura.BestFitColumns();

            c = this.tl_fatura.Columns.Where(x => x.FieldName == columnSelecionado).First();
            c.OptionsColumn.FixedWidth = true;
        }

        private int FillTreelist()
        {
            List<FaturaLocacaoEntity> lista_faturas = new List<FaturaLocacaoEntity>();
            lista_faturas = this.recuperaFaturas();

            this.tl_fatura.BeginUpdate();

            try
            {
                //Limpa os nós
                this.tl_fatura.ClearNodes();

                foreach(FaturaLocacaoEntity f in lista_faturas)
                {
                    this.tl_fatura.Nodes.Add(new object[] { true, f.contrato_codigo, f.vencimento, f.data_ultima_baixa, f.numero_titulo, f.valor});
                    this.tl_fatura.Nodes[this.tl_fatura.Nodes.Count - 1].Tag = f;                                       
                    
                }

            }
            finally
            {
                this.tl_fatura.EndUpdate();
            }

            return lista_faturas.Count;

        }

        private List<FaturaLocacaoEntity> recuperaFaturas(){
            using (var controller = new FaturaLocacaoController())
            {
                var data = controller.retornaFaturas(this.estabelecimento);
                return data;
            }
        }

        private void OnAplicarClick(object sender, EventArgs e) {

            this.tl_fatura.PostEditor();

            if (!this.ValidacaoAplicacao())
            {
                return;
            }

            using (var controller = new FaturaLocacaoController())
            {
                try
                {
                    var itens = this.ItensSelecionados();

                    string faturas = string.Empty;
                    foreach (var i in itens)
                    {
                        if (faturas != string.Empty)
                        {
                            faturas += ",";
                        }
                        faturas += i.id.ToString();
                    }

                    using (var api = new APIController(null, null))
                    {
                        var modelt = new EmitirFatura_v2();
                        modelt.faturas = faturas;      
                        modelt.data = DateTime.Today;
                        var result = api.ExecuteAPI(modelt);

                        if (result.HasError())
                        {
                            GUI.AlertMessage("Não foi possível emitir corretamente!"+ result.Mensagem);
                            return;
                        }

                        GUI.InfoMessage("Emissão foi realizada com sucesso.");
                    }



                }
                catch (Exception ex)
                {
                    Dalnovio.Common.Utils.GUI.AlertMessage(ex.Message);
                }
            }

            this.Close();
        }

        private void Tl_itens_MouseClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo h = (sender as TreeList).CalcHitInfo(e.Location);

            if (h.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell && h.Column.FieldName == columnSelecionado)
            {
                TreeListMenu menu = new TreeListMenu(this.tl_fatura);
                foreach (string act in new List<string> { "marcar", "desmarcar" })
                {
                    menu.Items.Add(new DXMenuItem(act.ToCapitalize() + " todos", (_o, _a) =>
                    {
                        this.tl_fatura.BeginUpdate();
                        try
                        {
                            this.tl_fatura.Nodes.ToList().ForEach(node =>
                            {
                                node[columnSelecionado] = act == "marcar";
                            });
                        }
                        finally
                        {
                            this.tl_fatura.EndUpdate();
                        }

                    }));
                }
                menu.Show(e.Location);
            }

        }

        private List<FaturaLocacaoEntity> ItensSelecionados() {

            List<FaturaLocacaoEntity> lista_faturas = new List<FaturaLocacaoEntity> ();

            var itens = from TreeListNode node in this.tl_fatura.Nodes
                        where (bool)node.GetValue(columnSelecionado)
                        select node;

            foreach (TreeListNode node in itens)
            {
                FaturaLocacaoEntity item = (FaturaLocacaoEntity)node.Tag;
                lista_faturas.Add(item);
            }

            return lista_faturas;
        }

        private Boolean ValidacaoAplicacao()
        {
            var itens = ItensSelecionados().Count();

            if (itens == 0) {
                GUI.AlertMessage("Nenhum item selecionado!");
                return false;
            }
            else
                return true;
        }

        #region Layout das telas
        public TableLayoutControlDesigner GetLayoutViagem() {
            this.LayoutViewEdit.AddRows(3);
            this.LayoutViewEdit
                .GetRow().NewItem(this.btn_aplicar, 1, 3, 1, true).BackToRow()
                    .BackToLayoutControl().GetRow().NewItem(this.le_estabelecimento, 1, 6, 1, true).SetItemText("Estabelecimento", true, false).BackToRow().NewItem(this.btn_carregar_itens, 7, 3, 1, true).BackToRow()
                        .BackToLayoutControl().GetRow().NewItem(this.tl_fatura, 1, true).BackToRow()
                            .BackToLayoutControl().Build();

            return this.LayoutViewEdit;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EmitirFaturasLocacaoManualLote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 401);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "EmitirFaturasLocacaoManualLote";
            this.ShowIcon = false;
            this.Text = "";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
