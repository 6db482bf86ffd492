/*
 * Moves selected contract items to a different client. The form loads the contract's eligible
 * items from PostgreSQL into a checkbox tree and asks for a business type, a client linked to that
 * type, and the pickup and new delivery dates. It then passes the updated negotiation to
 * TrocaPrestadorController. The constructor builds the controls and wires the lookups, then calls
 * GetLayout, which creates and fills the item tree before the layout is added to the form.
 * Negocio_Origem is the shared state: FillTreeList reads its proposal and business area, and
 * processing fills its item list and fields before the controller receives it.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class TrocaPrestadorForm : Form
    {
        /// <summary>
        /// Field names of the tree columns. The same constants index node values and find columns
        /// through getColumn, so renaming one changes both at once.
        /// </summary>
        private const string colSelecionado = "item_selecionado";
        private const string colIdItem = "id_itemcontrato";
        private const string colCodigoItem = "codigo_item";
        private const string colQtd = "qtd";
        private const string colValor = "valor";
        private const string colCodigoEquip = "codigo_equip";
        private const string colNumSerie = "numero_serie";
        /// <summary>
        /// Holds designer components so Dispose can release them; nothing in this class adds to it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Used only in the constructor, to look up a configurable label text by key.
        /// </summary>
        ConfigLabelController conf = new ConfigLabelController();

        /// <summary>
        /// Date-order warning shared by Conclusao_Changed and the processing handler, so both show
        /// the same text.
        /// </summary>
        private const string c_data_posterior = "A data de entrega não pode ser anterior a retirada.";

        /// <summary>
        /// Standard form disposal: owned components are released only on an explicit dispose, then
        /// the base form cleans up its controls.
        /// </summary>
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "TrocaPrestador";
            this.ShowIcon = false;
            this.Text = "Trocar Prestador";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Grid-based layout builder filled by GetLayout; its Layout control is the only control
        /// the constructor adds to the form.
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DateEdit de_dataentrega { get; set; }
        private LabelControl lc_aviso { get; set; }
        private SimpleButton btn_gerar { get; set; }
        /// <summary>
        /// Created in the constructor but not used by any method shown here; processing goes
        /// through TrocaPrestadorController instead.
        /// </summary>
        private EncerramentoController Controller { get; set; }
        private DateEdit de_dataretirada { get; set; }

        /// <summary>
        /// The negotiation being changed. The tree query reads its proposal and area, validation
        /// reads its client and minimum return deadline, and ParserTo and
        /// SetItensContratoParaEncerramento write into it before processing.
        /// </summary>
        private NegocioEntity Negocio_Origem { get; set; }

        private BarManager manager { get; set; }
        private TreeList tl_itens { get; set; }

        private TextEdit te_filtro { get; set; }
        private SimpleButton btn_filtrar { get; set; }
        private SimpleButton btn_limpar_filtro { get; set; }
        private SearchLookUpEdit le_areanegocio { get; set; }
        /// <summary>
        /// Wraps le_areanegocio; its current entity is what EventProcessarOnClick checks and
        /// ParserTo reads.
        /// </summary>
        private AreaNegocioSimpleViewLookup AreaNegocioLookup { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        /// <summary>
        /// Wraps le_cliente and te_cliente. Its conditions are rebuilt each time the business type
        /// changes.
        /// </summary>
        private ClienteSimpleViewLookup ClienteLookup { get; set; }
        /// <summary>
        /// Only assigned when the chosen dates are more than seven days apart, so it can still be
        /// null after a successful run.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        /// <summary>
        /// The order of steps matters here: Negocio_Origem must be set before GetLayout, because
        /// CreateTreeList queries the database with its proposal. btn_gerar must also exist by
        /// then, because the tree caption copies its font.
        /// </summary>
        public TrocaPrestadorForm(NegocioEntity a_negocio, ContratoEntity a_contrato)
        {
            // An empty lookup result leaves returnLabel as an empty string.
            string returnEncerramento = conf.RetornaValorLabel("retorno_encerramento");
            string returnLabel = "";
            if (returnEncerramento != "")
                returnLabel = returnEncerramento;

            Negocio_Origem = a_negocio;
            this.Text = returnLabel;
            // KeyPreview lets the form see key presses before the focused control, so Alt+G works
            // wherever the focus is.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(Encerramento_KeyDown);

            LayoutViewEdit = new TableLayoutControlDesigner();
            Controller = new EncerramentoController();

            StartPosition = FormStartPosition.CenterScreen;

            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            // Keeps the current minimum width and sets a minimum height 300 pixels above the
            // form's height at this point in construction.
            this.MinimumSize = new Size(MinimumSize.Width, Size.Height + 300);

            manager = LayoutControlComponentDesigner.BarManager().Create();
            manager.ShowShortcutInScreenTips = true;

            #region bind controls : DateEdit
            de_dataentrega = LayoutControlComponentDesigner.DateEdit().Create();
            // Both date editors share one change handler, so the warning label is recomputed
            // whenever either date moves.
            de_dataentrega.DateTimeChanged += Conclusao_Changed;

            // The contract's start date becomes the lowest selectable date for both editors; it is
            // converted through its string form into a DateTime.
            de_dataentrega.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());

            de_dataretirada = LayoutControlComponentDesigner.DateEdit().Create();
            de_dataretirada.DateTimeChanged += Conclusao_Changed;
            de_dataretirada.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());

            lc_aviso = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_aviso.ForeColor = Color.Red;
            lc_aviso.Appearance.TextOptions.WordWrap = WordWrap.Wrap;

            // The Click handler and the Alt+G shortcut both end in EventProcessarOnClick.
            btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            btn_gerar.Text = "Processar";
            btn_gerar.Click += new System.EventHandler(this.EventProcessarOnClick);

            te_filtro = LayoutControlComponentDesigner.TextEdit().Create();
            btn_filtrar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find());
            btn_filtrar.Click += new System.EventHandler(Btn_filtrar_Click);
            btn_limpar_filtro = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Close());
            btn_limpar_filtro.Click += new System.EventHandler(Btn_limpar_filtro_Click);

            le_areanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            AreaNegocioLookup = new AreaNegocioSimpleViewLookup(new YodaViewEdit<AreaNegocioEntity>(), le_areanegocio);
            // The business-type list is restricted to the contract's establishment, and the lambda
            // reads that value from a_contrato whenever the constraint is evaluated.
            AreaNegocioLookup.ClearConstraints();
            AreaNegocioLookup.PushConstraint("id_estabelecimento", () => { return a_contrato.estabelecimento; });
            AreaNegocioLookup.Init();
            AreaNegocioLookup.Refresh();
            // A change of business type rebuilds the client list through AreaNegocioOnChange.
            AreaNegocioLookup.RegisterEventOnChanged(new Framework.Yoda.YodaViewLookup<AreaNegocioEntity>.OnChangedAction(AreaNegocioOnChange));

            te_cliente = LayoutControlComponentDesigner.TextEdit().Create();
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            ClienteLookup = new ClienteSimpleViewLookup(new YodaViewEdit<ClienteSimpleEntity>(), le_cliente, te_cliente);
            ClienteLookup.ClearConstraints();
            ClienteLookup.Init();
            // The client lookup stays disabled until a business type is chosen, because its list
            // of clients depends on that choice.
            le_cliente.Enabled = false;

            #endregion

            // Builds the layout, including the tree and its database load, before
            // InitializeComponent applies the designer size and caption.
            GetLayout();
            InitializeComponent();

            this.Controls.Add(LayoutViewEdit.Layout);
            // Runs the warning logic once with the initial dates, so the label is correct before
            // the user edits anything.
            Conclusao_Changed(null, null);
        }

        /// <summary>
        /// Limits the client lookup to clients linked to the chosen area's proposta_operacao. Any
        /// previous client choice is cleared so a client from another area cannot stay selected.
        /// </summary>
        private void AreaNegocioOnChange(AreaNegocioEntity a_areaNegocio)
        {
            le_cliente.Enabled = true;
            le_cliente.EditValue = null;
            ClienteLookup.ClearConditions();
            // The subquery text is handed to the lookup as an IN condition on the client id. The
            // area value is written into it with ToQuotedStr.
            string cte_operacao = "(select cliente "
                                + "from locacoes.clientesareasnegocios "
                                + "where areanegocio = " + a_areaNegocio.proposta_operacao.ToQuotedStr() + ") ";
            ClienteLookup.PushCondition(new YodaExpConditionIn<ClienteEntity>("id", cte_operacao));
            ClienteLookup.Refresh();
        }

        /// <summary>
        /// Undoes the text filter by showing every top-level node again. Check marks are left as
        /// they are.
        /// </summary>
        private void Btn_limpar_filtro_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(n =>
            {
                n.Visible = true;
            });
        }

        /// <summary>
        /// Hides each node, then shows it again when any of three columns contains any
        /// ';'-separated term, ignoring case and surrounding spaces. For example, "ab; 12" shows a
        /// node whose equipment code holds "AB7" or whose serial holds "5120". An empty filter
        /// yields one empty term, which every value contains, so all nodes become visible.
        /// </summary>
        private void Btn_filtrar_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(node =>
            {
                node.Visible = false;
                new List<string> { colCodigoEquip, colCodigoItem, colNumSerie }.ForEach(col => te_filtro.Text.ToLower().Split(';').ToList().ForEach(filtro =>
                    {
                        // Once one column matches a term, the node stays visible and the remaining
                        // checks are skipped.
                        if (!node.Visible) node.Visible = node[col].ToString().ToLower().Contains(filtro.ToLower().Trim());
                    })
                );
            });
        }

        /// <summary>
        /// Shows the fine warning when the new delivery date falls before the minimum return
        /// deadline. Otherwise it shows the date-order warning when pickup is after delivery, or
        /// clears the label. When the negotiation has no deadline, the label is not touched at all.
        /// </summary>
        void Conclusao_Changed(object sender, EventArgs e)
        {
            if (Negocio_Origem.prazo_minimo_devolucao != null)
                lc_aviso.Text = de_dataentrega.DateTime < Negocio_Origem.prazo_minimo_devolucao ? $"Se o contrato for encerrado numa data anterior a {((DateTime)Negocio_Origem.prazo_minimo_devolucao).ToString("d")} poderá\r\nser aplicada uma multa."
                                : de_dataretirada.DateTime > de_dataentrega.DateTime ? c_data_posterior : "";
        }

        /// <summary>
        /// Alt+G runs the same path as clicking Processar, including all its validations.
        /// </summary>
        void Encerramento_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.G)
            {
                EventProcessarOnClick(null, null);
            }
        }

        /// <summary>
        /// Creates the item tree on first call only, then lays out five rows: warning and button;
        /// business type and client; the two dates; the filter box and its buttons; and the tree.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            if (tl_itens == null) CreateTreeList();

            LayoutViewEdit.AddRows(5);
            LayoutViewEdit
                .GetRow()
                    .NewItem(lc_aviso, 1, 8, 1)
                    .BackToRow()
                    .NewItem(btn_gerar, 9, 4, 1)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(le_areanegocio, 1, 4, 1).SetItemText("Tipo Negócio")
                .BackToRow()
                .NewItem(le_cliente, 5, 4, 1).SetItemText("Cliente")
                .BackToRow()
                .NewItem(te_cliente, 9, 4, 1)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(de_dataretirada, 1, 4, 1).SetItemText("Data Retirada")
                .BackToRow()
                .NewItem(de_dataentrega, 5, 4, 1).SetItemText("Data Nova Entrega")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(te_filtro, 5, 4, 1)
                .BackToRow()
                .NewItem(btn_filtrar, 9, 2, 1)
                .BackToRow()
                .NewItem(btn_limpar_filtro, 11, 2, 1)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(tl_itens, 1)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Copies the form's choices into Negocio_Origem: the pickup date, the new delivery date
        /// (into datadonegocio), the chosen client's id and the chosen area's proposta_operacao.
        /// The casts rely on both lookups having a current value, which EventProcessarOnClick
        /// checks before this runs.
        /// </summary>
        private void ParserTo()
        {
            Negocio_Origem.datadeentrega_retirada = Convert.ToDateTime(de_dataretirada.EditValue);
            Negocio_Origem.datadonegocio = Convert.ToDateTime(de_dataentrega.EditValue);

            ClienteSimpleEntity CliActual = new ClienteSimpleEntity();
            CliActual = (ClienteSimpleEntity)ClienteLookup.GetCurrent();
            Negocio_Origem.id_cliente = CliActual.id;

            AreaNegocioEntity areaNegociocurrent = new AreaNegocioEntity();
            areaNegociocurrent = (AreaNegocioEntity)AreaNegocioLookup.GetCurrent();
            Negocio_Origem.id_operacao = areaNegociocurrent.proposta_operacao;
        }

        /// <summary>
        /// Builds the item tree with one checkbox column and six value columns, then fills it. The
        /// column array order must match the value order in FillTreeList's Nodes.Add call, because
        /// node values are matched to columns by position.
        /// </summary>
        private void CreateTreeList()
        {
            tl_itens = LayoutControlComponentDesigner.TreeList().Create();
            tl_itens.Caption = "Itens disponíveis para troca de prestador";
            tl_itens.Appearance.Caption.Font = btn_gerar.Font;
            tl_itens.Appearance.Caption.ForeColor = Color.Black;
            tl_itens.OptionsView.ShowCaption = true;

            // The only image added here is index 0, used as the header icon of the selection
            // column.
            tl_itens.ColumnsImageList = new ImageList();

            new[] { SimpleSingleton<ResourceImage>.GetInstance().ViewForm().UserAction() }
            .ToList().ForEach(icon => (tl_itens.ColumnsImageList as ImageList).Images.Add(icon));

            new string[][]
            {
                new string[] { "Selecionar?", colSelecionado },
                new string[] { "contratoitem", colIdItem },
                new string[] { "Código", colCodigoItem },
                new string[] { "Código do Equipamento", colCodigoEquip },
                new string[] { "Número de Série", colNumSerie },
                new string[] { "Quantidade", colQtd },
                new string[] { "Valor", colValor }
            }
            .ToList().ForEach(c => LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itens, c[0], c[1]));

            // The item id and value are kept in hidden columns so they travel with each node. Only
            // the selection column accepts edits, and the four visible data columns are read-only
            // but sortable.
            tl_itens.Columns.ToList().ForEach(col =>
            {
                switch (col.FieldName)
                {
                    case colIdItem:
                    case colValor:
                        col.Visible = false;
                        break;
                    case colSelecionado:
                        col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = true;
                        col.OptionsColumn.AllowFocus = true;
                        col.OptionsColumn.AllowSize = true;
                        col.ImageIndex = 0;
                        col.ImageAlignment = StringAlignment.Center;
                        col.MinWidth = 50;
                        break;

                    case colCodigoItem:
                    case colCodigoEquip:
                    case colNumSerie:
                    case colQtd:
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = false;
                        col.OptionsColumn.AllowSize = true;
                        col.OptionsColumn.AllowSort = true;
                        break;
                }
            });

            // Filling happens before BestFitColumns so widths are sized to the loaded data. The
            // selection column's width is fixed afterwards.
            FillTreeList();
            tl_itens.BestFitColumns();
            getColumn(colSelecionado).OptionsColumn.FixedWidth = true;

            tl_itens.MouseClick += Tl_itens_MouseClick;
        }

        /// <summary>
        /// A click on the selection column's header opens a menu that checks or unchecks every
        /// top-level node, including nodes hidden by the filter. Each menu item's lambda captures
        /// its own value of act, so one item sets true and the other false.
        /// </summary>
        private void Tl_itens_MouseClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hit = (sender as TreeList).CalcHitInfo(e.Location);
            if (hit.HitInfoType == HitInfoType.Column && hit.Column.FieldName == colSelecionado)
            {
                TreeListMenu m = new TreeListMenu(tl_itens);
                foreach (string act in new string[] { "marcar", "desmarcar" })
                    m.Items.Add(new DevExpress.Utils.Menu.DXMenuItem($"{act.ToCapitalize()} todos",
                        new EventHandler((_o, _a) => tl_itens.Nodes.ToList().ForEach(node => node[colSelecionado] = (act == "marcar")))));
                m.Show(e.Location);
            }
        }

        /// <summary>
        /// Loads the items on the shared database connection. The query variant depends on the
        /// business area's non-recurring flag, and the parameters are the proposal option id and
        /// delivery type 0. Each row becomes a node that starts checked. Reader columns 0 to 5
        /// (item id, code, equipment code, serial number, quantity and value) follow the SELECT
        /// order of both query variants.
        /// </summary>
        private void FillTreeList()
        {
            // The shared connection is cast to NpgsqlConnection and opened here, then closed in
            // the finally block below.
            var conn = (NpgsqlConnection)Common.Utils.SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            conn.Open();
            NpgsqlDataReader reader = null;
            try
            {
                var query = new NpgsqlCommand(queryItensParaEncerramento(Negocio_Origem.AreaNegocio.gerar_itens_nao_recorrentes), conn);
                query.Parameters.AddWithValue("id_propostaopcao", NpgsqlDbType.Uuid, Negocio_Origem.Proposta.propostaopcao);
                query.Parameters.AddWithValue("tipo_entrega", NpgsqlDbType.Smallint, 0); //tipo=0 ==> entrega 

                reader = query.ExecuteReader();

                while (reader.Read())
                    tl_itens.Nodes.Add(
                        true,
                        reader.GetGuid(0),
                        reader.GetString(1),
                        reader.GetString(2),
                        reader.GetString(3),
                        reader.GetDecimal(4),
                        reader.GetDecimal(5)
                    );  
            }
            finally
            {
                // The reader and the connection opened above are closed after the load, also on errors.
                if (reader != null)
                    reader.Close();
                conn.Close();
            }
        }

        private string queryItensParaEncerramento(bool? a_nao_recorrente)
        {
            // The non-recurring variant reads the non-recurring rental item view and returns the
            // literal 1 as quantity. The other variant reads the items table with its own
            // quantity, and additionally keeps an item only if it has no alteration of type 1 and
            // status 0 or is not recurring.
            return
                a_nao_recorrente != null && (bool)a_nao_recorrente ?
                @"WITH t_encerramento_mais_recente AS (
	        SELECT DISTINCT	
	            npos.id_objetoservico,
		        max(n.numero) as numero
	        FROM financas.contratos c 
	        JOIN financas.itenscontratos ic on (c.contrato = ic.contrato)
	        JOIN servicos.objetosservicos ativo_s on (ativo_s.objetoservico = ic.objetoservico_id) 
	        JOIN crm.negociospropostas_objetosservicos npos ON (
		         (npos.id_objetoservico = ativo_s.objetoservico)
		        AND (npos.contrato = c.contrato)
	        )
	        JOIN crm.negociospropostas np  
	        ON (np.propostaopcao= npos.id_proposta)
	        JOIN crm.negocios n
	        ON n.documento = np.documento
	        left JOIN crm.negociosoperacoesestados noe
	        ON noe.negociooperacaoestado = n.estadofunil
	        LEFT  JOIN servicos.ordensservicos os
		        ON os.negocio_id = n.documento
	        LEFT  JOIN servicos.ordensservicos_categorias osc
		        ON osc.os_categoria = os.os_categoria	
	        where c.id_proposta = @id_propostaopcao and ( (noe.tipo IS NULL) or (noe.tipo <> 1) )
	        group by 1
        ),
        encerramentos as (
	        SELECT
		        enc.numero, 
                nop.id_objetoservico, nop.contrato,
                nop.id_item_faturamento,
                nop.itemcontrato
	        FROM t_encerramento_mais_recente enc_mais_recente
	        JOIN crm.negocios enc on (
		        enc.numero = enc_mais_recente.numero
		        and enc.tiponegocio = 1 /*encerramento*/
	        )
	        JOIN crm.negociospropostas np on (
		        np.documento = enc.documento
	        )
	        JOIN crm.negociospropostas_objetosservicos nop ON (
		        nop.id_proposta = np.propostaopcao
		        and nop.id_objetoservico = enc_mais_recente.id_objetoservico
	        )
			
			LEFT  JOIN servicos.ordensservicos os
                ON os.negocio_id = enc.documento

		 LEFT JOIN servicos.ordensservicosobjetosservicos osos on ( 
			 osos.ordemservico_id = os.ordemservico 
			 and osos.objetoservico_id = nop.id_objetoservico
		 ) 

         LEFT  JOIN servicos.ordensservicos_categorias osc
                ON osc.os_categoria = os.os_categoria
		WHERE not(coalesce(osos.situacao_entregaretirada = 2 and os.situacao in (2,5),false))
        )
SELECT distinct
  itemcontrato.itemcontrato,
  itemcontrato.codigo,
  ativo_base.codigo AS codigo_equip,
  ativo_base.numero_serie,
  1,
  itemcontrato.valor
FROM crm.negociospropostas proposta
JOIN financas.contratos contrato
  ON contrato.id_proposta = proposta.propostaopcao
JOIN financas.vw_itemcontrato_locacao_naorecorrente itemcontrato
  ON itemcontrato.contrato = contrato.contrato
JOIN servicos.objetosservicos ativo
  ON ativo.objetoservico = itemcontrato.objetoservico_id
JOIN servicos.objetosservicosbase ativo_base
  ON ativo_base.objetoservicobase = ativo.objetoservicobase
LEFT JOIN financas.alteracoescontratos alteracoes
  ON(alteracoes.itemcontrato = itemcontrato.itemcontrato)
  AND(alteracoes.tipo = 1)
  AND(alteracoes.status = 0)

LEFT JOIN encerramentos encerramento
  ON(encerramento.id_objetoservico = ativo.objetoservico)
  AND(encerramento.contrato = contrato.contrato)
  and (
     ( coalesce(encerramento.id_item_faturamento, itemcontrato.id_item_faturamento ) = itemcontrato.id_item_faturamento ) or
     ( encerramento.itemcontrato = itemcontrato.itemcontrato )
  )

WHERE(proposta.propostaopcao = @id_propostaopcao)
  AND(NOT COALESCE(itemcontrato.cancelado, FALSE))
  AND(
        (encerramento.id_objetoservico IS NULL)
  )
  AND(NOT EXISTS(
    SELECT 1
    FROM servicos.ordensservicos os
    JOIN servicos.ordensservicosobjetosservicos osos
      ON osos.ordemservico_id = os.ordemservico
    JOIN servicos.objetosservicosbase ativo_interno
      ON ativo_interno.objetoservicobase = osos.objetoservicobase_id
    JOIN servicos.objetosservicos ativo_instancia
      ON ativo_instancia.objetoservicobase = ativo_interno.objetoservicobase
    JOIN servicos.ordensservicos_categorias osc
      ON osc.os_categoria = os.os_categoria
    WHERE(os.situacao = 0)
      AND(ativo_instancia.objetoservico = ativo.objetoservico)
      AND(osc.tipo <> @tipo_entrega)
  ))"

: 
@"
WITH t_encerramento_mais_recente AS (
	        SELECT DISTINCT	
	            npos.id_objetoservico,
		        max(n.numero) as numero
	        FROM financas.contratos c 
	        JOIN financas.itenscontratos ic on (c.contrato = ic.contrato)
	        JOIN servicos.objetosservicos ativo_s on (ativo_s.objetoservico = ic.objetoservico_id) 
	        JOIN crm.negociospropostas_objetosservicos npos ON (
		         (npos.id_objetoservico = ativo_s.objetoservico)
		        AND (npos.contrato = c.contrato)
	        )
	        JOIN crm.negociospropostas np  
	        ON (np.propostaopcao= npos.id_proposta)
	        JOIN crm.negocios n
	        ON n.documento = np.documento
	        left JOIN crm.negociosoperacoesestados noe
	        ON noe.negociooperacaoestado = n.estadofunil
	        LEFT  JOIN servicos.ordensservicos os
		        ON os.negocio_id = n.documento
	        LEFT  JOIN servicos.ordensservicos_categorias osc
		        ON osc.os_categoria = os.os_categoria	
	        where c.id_proposta = @id_propostaopcao and ( (noe.tipo IS NULL) or (noe.tipo <> 1) )
	        group by 1
        ),
        encerramentos as (
	        SELECT
		        enc.numero, 
	            nop.id_objetoservico, nop.contrato,
                nop.id_item_faturamento,
                nop.itemcontrato
	        FROM t_encerramento_mais_recente enc_mais_recente
	        JOIN crm.negocios enc on (
		        enc.numero = enc_mais_recente.numero
		        and enc.tiponegocio = 1 /*encerramento*/
	        )
	        JOIN crm.negociospropostas np on (
		        np.documento = enc.documento
	        )
	        JOIN crm.negociospropostas_objetosservicos nop ON (
		        nop.id_proposta = np.propostaopcao
		        and nop.id_objetoservico = enc_mais_recente.id_objetoservico
	        )
			
			LEFT  JOIN servicos.ordensservicos os
                ON os.negocio_id = enc.documento

		 LEFT JOIN servicos.ordensservicosobjetosservicos osos on ( 
			 osos.ordemservico_id = os.ordemservico 
			 and osos.objetoservico_id = nop.id_objetoservico
		 ) 

         LEFT  JOIN servicos.ordensservicos_categorias osc
                ON osc.os_categoria = os.os_categoria
		WHERE not(coalesce(osos.situacao_entregaretirada = 2 and os.situacao in (2,5),false))
        )
SELECT DISTINCT
  itemcontrato.itemcontrato,
  itemcontrato.codigo,
  ativo_base.codigo AS codigo_equip,
  ativo_base.numero_serie,
  itemcontrato.quantidade,
  itemcontrato.valor
FROM crm.negociospropostas proposta
JOIN financas.contratos contrato
  ON contrato.id_proposta = proposta.propostaopcao
JOIN financas.itenscontratos itemcontrato
  ON itemcontrato.contrato = contrato.contrato
JOIN servicos.objetosservicos ativo
  ON ativo.objetoservico = itemcontrato.objetoservico_id
JOIN servicos.objetosservicosbase ativo_base
  ON ativo_base.objetoservicobase = ativo.objetoservicobase
LEFT JOIN financas.alteracoescontratos alteracoes
  ON (alteracoes.itemcontrato = itemcontrato.itemcontrato)
  AND (alteracoes.tipo = 1)
  AND (alteracoes.status = 0)

LEFT JOIN encerramentos encerramento
  ON (encerramento.id_objetoservico = ativo.objetoservico)
  AND (encerramento.contrato = contrato.contrato)
  and (
     ( coalesce(encerramento.id_item_faturamento, itemcontrato.id_item_faturamento ) = itemcontrato.id_item_faturamento ) or
     ( encerramento.itemcontrato = itemcontrato.itemcontrato )
  )

 
WHERE 
    (proposta.propostaopcao = @id_propostaopcao)
    AND (NOT COALESCE(itemcontrato.cancelado, FALSE))
    AND (
        (alteracoes.itemcontrato IS NULL)
        OR
        (NOT COALESCE(itemcontrato.recorrente, FALSE))
    )
 
    AND (
            (encerramento.id_objetoservico IS NULL)
    )

  AND (NOT EXISTS(
    SELECT 1
    FROM servicos.ordensservicos os
    JOIN servicos.ordensservicosobjetosservicos osos
      ON osos.ordemservico_id = os.ordemservico
    JOIN servicos.objetosservicosbase ativo_interno
      ON ativo_interno.objetoservicobase = osos.objetoservicobase_id
    JOIN servicos.objetosservicos ativo_instancia
      ON ativo_instancia.objetoservicobase = ativo_interno.objetoservicobase
    JOIN servicos.ordensservicos_categorias osc
      ON osc.os_categoria = os.os_categoria
    WHERE (os.situacao = 0)
      AND (ativo_instancia.objetoservico = ativo.objetoservico)
      AND (osc.tipo <> @tipo_entrega)
  ))
            ";
        }

        /// <summary>
        /// Returns the first column with that field name. First throws if none exists, so callers
        /// must pass one of the constants created in CreateTreeList.
        /// </summary>
        private TreeListColumn getColumn(string colName)
        {
            return tl_itens.Columns.Where(x => x.FieldName == colName).First();
        }

        /// <summary>
        /// Rebuilds Negocio_Origem.itenscontrato from scratch with the ids of nodes that are both
        /// visible and checked. A checked item hidden by the filter is therefore not processed.
        /// </summary>
        private void SetItensContratoParaEncerramento()
        {
            var tlcSelecionado = getColumn(colSelecionado);
            var tlcItemContrato = getColumn(colIdItem);

            Negocio_Origem.itenscontrato.Clear();

            tl_itens.Nodes.ToList().ForEach(
                node =>
                {
                    // The cast works because check values are booleans: rows start as true and the
                    // header menu writes true or false.
                    if (node.Visible && (bool)node[tlcSelecionado])
                        Negocio_Origem.itenscontrato.Add((Guid)node[tlcItemContrato]);
                }
            );
        }

        /// <summary>
        /// With no selected items, it returns an error result without calling the controller, so
        /// HasError reports it like any other failure. Otherwise the controller receives the fully
        /// prepared negotiation.
        /// </summary>
        private void ProcessarTrocaPrestador(out APIResultSet result)
        {
            TrocaPrestadorController encerramentoController = new TrocaPrestadorController();
            result =
                Negocio_Origem.itenscontrato.Count <= 0 ?
                new APIResultSet() { Codigo = "ERRO", Mensagem = "Nenhum item selecionado para a troca de prestador" } :
                encerramentoController.TrocaResponsavelFinanceiroProcessar(Negocio_Origem);
        }

        /// <summary>
        /// Validation stops at the first failure and shows its message in lc_aviso. The checks run
        /// in this order: business type, client, client differing from the current one, then date
        /// order. After that come the deadline confirmation and the seven-day permission check.
        /// Only then do the three processing steps run under a progress bar.
        /// </summary>
        private void EventProcessarOnClick(Object Sender, System.EventArgs e)
        {
            if (AreaNegocioLookup.GetCurrent() == null)
            {
                lc_aviso.Text = "Tipo Negócio não informado.";
            }
            else if (ClienteLookup.GetCurrent() == null)
            {
                lc_aviso.Text = "Cliente não informado.";
            }
            else
            {
                ClienteSimpleEntity CliActual = new ClienteSimpleEntity();
                CliActual = (ClienteSimpleEntity)ClienteLookup.GetCurrent();
                // Choosing the negotiation's own client is rejected, since the change must move
                // the items to another client.
                if (CliActual.id == Negocio_Origem.Cliente.id)
                {
                    lc_aviso.Text = "O cliente de origem e final são o mesmo.";
                }
                else if (de_dataretirada.DateTime > de_dataentrega.DateTime)
                {
                    lc_aviso.Text = c_data_posterior;
                    return;
                }
                else
                {

                    // A null deadline makes this comparison false, so the confirmation is only
                    // asked when a deadline exists and the delivery date is before it.
                    if (de_dataentrega.DateTime < Negocio_Origem.prazo_minimo_devolucao && !GUI.QuestionMessage("Confirmar troca do prestador antes do prazo mínimo de devolução?"))
                        return;

                    // Days counts whole days only. For example, pickup on the 1st and delivery on
                    // the 9th gives 8, which needs the TrocaPrestadorAcimaSeteDias permission.
                    // Seven days and twenty hours gives 7 and passes without it.
                    if ((de_dataentrega.DateTime - de_dataretirada.DateTime).Days > 7)
                    {
                        AcessoController = new AcessoPerfilUsuarioController();
                        List<AcessoPerfilUsuarioEntity> Permissoes = AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Contrato);
                        if (!AcessoController.TemPermissao(Permissoes, OperacaoAcessoPerfilUsuario.TrocaPrestadorAcimaSeteDias, false))
                        {
                            lc_aviso.Text = "A diferença entre as datas pode ser de até sete dias.";
                            return;
                        }
                    }

                    lc_aviso.Text = "";
                    APIResultSet result = null;

                    // The steps must stay in this order. The item list is filled first, ParserTo
                    // then copies the form fields, and ProcessarTrocaPrestador, which reads both,
                    // runs last.
                    MiscelaniaExtensionForm.ProcessWithProgressBar(
                        "Trocando Prestador",
                        new string[] { "Selecionando itens", "Formatando dados", "Processando" }.ToList(),
                        new System.Action[] { () => SetItensContratoParaEncerramento(), () => ParserTo(), () => ProcessarTrocaPrestador(out result) }.ToList());

                    // result starts as null and is assigned only by the third step, so null means
                    // processing never produced an answer.
                    if (result == null)
                        GUI.ErrorMessage("O processamento não foi realizado");
                    else if (result.HasError())
                    {
                        GUI.ErrorMessage(result.Mensagem);
                    }
                    else
                    {
                        GUI.InfoMessage($" Gerado com sucesso!");
                        // The form closes only on success; after an error it stays open so the
                        // user can correct the input and retry.
                        this.Close();
                    }
                }
            }
        }

    }
}
