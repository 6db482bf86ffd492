/*
 * A WinForms dialog that lists the contract items of one deal eligible for a batch equipment
 * exchange, lets the user filter and tick them, then sends the ticked ones to the service-order
 * controller. The constructor builds the editors and lookups, then calls GetLayout, which creates
 * the tree list once and fills it from a PostgreSQL query keyed on the deal's proposal option.
 * Processing starts from the button or Alt+G and runs two steps under a progress bar. The first
 * step rewrites Negocio_Origem.itenscontrato from the visible ticked rows, and the second reads
 * that list to do the exchange, so the two steps must run in that order. The second step's
 * APIResultSet decides whether an error or a success message is shown.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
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
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Data.Common;

namespace Dalnovio.Feature.Negocio
{
    public class TrocaEmLoteForm : Form
    {
        /// <summary>
        /// Field names of the tree list columns, also used as keys when reading or writing node
        /// cells; the order they are created in CreateTreeList must match the value order in
        /// FillTreeList.
        /// </summary>
        private const string colSelecionado = "item_selecionado";
        private const string colIdItem = "id_itemcontrato";
        private const string colCodigoItem = "codigo_item";
        private const string colCodigoEquip = "codigo_equip";
        private const string colNumSerie = "numero_serie";

        /// <summary>
        /// Grid-style layout designer that GetLayout fills; its Layout control is added to the form
        /// at the end of the constructor.
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; } //Layout principal as telas
        private DateEdit de_conclusao { get; set; }
        private LabelControl lc_aviso { get; set; }
        private SimpleButton btn_gerar { get; set; }
        private EncerramentoController Controller { get; set; }
        private DateEdit de_datadeentrega { get; set; }
        /// <summary>
        /// Deal the dialog works on; its area decides which query is used, its proposal feeds the
        /// query parameter, and its itenscontrato list carries the selection between the two
        /// processing steps.
        /// </summary>
        private NegocioEntity Negocio_Origem { get; set; }
        private ConfigLabelController conf = new ConfigLabelController();
        private BarManager manager { get; set; }
        private TreeList tl_itens { get; set; }
        private TextEdit te_filtro { get; set; }
        private SimpleButton btn_filtrar { get; set; }
        private SimpleButton btn_limpar_filtro { get; set; }
        private SearchLookUpEdit le_areanegocio { get; set; }
        private AreaNegocioSimpleViewLookup AreaNegocioLookup { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        private ClienteSimpleViewLookup ClienteLookup { get; set; }
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        /// <summary>
        /// The contract only supplies the establishment for the area lookup and the earliest date
        /// allowed in the two date editors.
        /// </summary>
        public TrocaEmLoteForm(NegocioEntity a_negocio, ContratoEntity a_contrato)
        {
            this.Negocio_Origem = a_negocio;
            this.Text = "Troca em Lote";
            // KeyPreview lets the form's KeyDown see Alt+G before the focused control handles it.
            this.KeyPreview = true;
            this.KeyDown += this.TransferenciaEndereco_KeyDown;
            this.LayoutViewEdit = new TableLayoutControlDesigner();
            this.Controller = new EncerramentoController();

            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            // Keeps the existing minimum width and sets the minimum height to 300 more than the
            // form's height at this point, which is read before InitializeComponent sets
            // ClientSize.
            this.MinimumSize = new Size(this.MinimumSize.Width, this.Size.Height + 300);

            manager = LayoutControlComponentDesigner.BarManager().Create();
            manager.ShowShortcutInScreenTips = true;
            de_conclusao = LayoutControlComponentDesigner.DateEdit().Create();
            // The contract start date goes through ToString and DateTime.Parse, and it becomes the
            // lowest date the editor accepts.
            de_conclusao.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());
            de_datadeentrega = LayoutControlComponentDesigner.DateEdit().Create();
            de_datadeentrega.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());
            lc_aviso = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_aviso.ForeColor = Color.Red;
            lc_aviso.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            btn_gerar.Text = "Processar";
            btn_gerar.Click += this.EventProcessarOnClick;

            te_filtro = LayoutControlComponentDesigner.TextEdit().Create();
            btn_filtrar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find());
            btn_filtrar.Click += this.Btn_filtrar_Click;
            btn_limpar_filtro = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Close());
            btn_limpar_filtro.Click += this.Btn_limpar_filtro_Click;


            //area negocio
            le_areanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // The area lookup is bound to the search editor here and is constrained before Init
            // and Refresh, so its first load already holds only areas of the contract's
            // establishment.
            AreaNegocioLookup = new AreaNegocioSimpleViewLookup(new YodaViewEdit<AreaNegocioEntity>("No caption defined."), le_areanegocio);

            AreaNegocioLookup.ClearConstraints();
            // The lambda captures a_contrato, so the establishment is read whenever the lookup
            // evaluates the constraint, not copied at this point.
            AreaNegocioLookup.PushConstraint("id_estabelecimento", new YodaViewGetCurrentValue(() => { return a_contrato.estabelecimento; }), true);

            AreaNegocioLookup.Init();
            AreaNegocioLookup.Refresh();
            // Registering the handler after Refresh ties every later area change to
            // AreaNegocioOnChange, which enables and narrows the client lookup.
            AreaNegocioLookup.RegisterEventOnChanged(AreaNegocioOnChange);
            //cliente
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create();
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // The client lookup drives both the search editor and the text editor; it stays
            // disabled until an area is chosen.
            ClienteLookup = new ClienteSimpleViewLookup(new YodaViewEdit<ClienteSimpleEntity>("No caption defined."), le_cliente, te_cliente);
            ClienteLookup.ClearConstraints();

            ClienteLookup.Init();
            this.le_cliente.Enabled = false;

            // GetLayout runs before InitializeComponent, so the tree list is created and filled
            // before the designer sets the form size.
            GetLayout();
            InitializeComponent();
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Called on each area change: clears the client choice and any earlier condition so
        /// conditions from a previous area don't add up. It then limits clients to those linked to
        /// the chosen area through a subquery on the area's proposta_operacao value.
        /// </summary>
        private void AreaNegocioOnChange(AreaNegocioEntity a_areaNegocio)
        {
            this.le_cliente.Enabled = true;
            this.le_cliente.EditValue = null;
            ClienteLookup.ClearConditions();
            string subConsulta = "(select cliente from locacoes.clientesareasnegocios where areanegocio = " + a_areaNegocio.proposta_operacao.ToQuotedStr() + ") ";
            this.ClienteLookup.PushCondition(new YodaExpConditionIn<ClienteEntity>("id", subConsulta));
            this.ClienteLookup.Refresh();
        }

        /// <summary>
        /// Runs both processing steps with a progress bar. result starts null and is assigned only
        /// by the second step, so a null result makes the code report that the processing was not
        /// performed. Otherwise an error result shows its message and keeps the dialog open, and
        /// success shows a message and closes it.
        /// </summary>
        private void EventProcessarOnClick(object Sender, EventArgs e)
        {
            APIResultSet result = null;
            MiscelaniaExtensionForm.ProcessWithProgressBar(
                "Troca em Lote",
                    new string[] { "Selecionando itens", "Processando" }.ToList(),
                    new Action[] {
                        () => this.SetItensContratoParaTransferenciaEndereco(),
                        () => ProcessarTransferenciaEndereco(out result)
                    }.ToList()
            );
            if (result == null)
                GUI.ErrorMessage("O processamento não foi realizado");
            else
            {
                if (result.HasError())
                {
                    GUI.ErrorMessage(result.Mensagem);
                }
                else
                {
                    GUI.InfoMessage(" Gerado com sucesso!");
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Shows every top-level node again. The filter text is kept, so pressing the filter button
        /// again reapplies it.
        /// </summary>
        private void Btn_limpar_filtro_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(n => n.Visible = true);
        }

        /// <summary>
        /// Hides each top-level node, then shows it if any of the code, equipment code or serial
        /// number contains any ';'-separated term, ignoring case and trimming the terms. For "AB12;
        /// xy" the terms are "ab12" and "xy", and a serial "XY-900" matches. Once a node is visible
        /// the remaining checks leave it alone. An empty filter or an empty term matches every
        /// node, because Contains("") is true.
        /// </summary>
        private void Btn_filtrar_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(delegate (TreeListNode node) {
                node.Visible = false;
                new string[] { colCodigoEquip, colCodigoItem, colNumSerie }.ToList().ForEach(col =>
                    te_filtro.Text.ToLower().Split(';').ToList().ForEach(filtro => {
                        if (!node.Visible)
                            node.Visible = ((String)node[col]).ToLower().Contains(filtro.ToLower().Trim());
                    })
                );
            });
        }

        /// <summary>
        /// Alt+G runs the same path as the Processar button; the click handler doesn't use its
        /// sender or event args, so null is passed for both.
        /// </summary>
        private void TransferenciaEndereco_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.G)
            {
                EventProcessarOnClick(null, null);
            }
        }
        /// <summary>
        /// Creates the tree list on the first call, then adds five rows and fills three of them:
        /// the warning label with the process button, the filter box with its two buttons, and the
        /// tree list. Build finishes the layout, and the constructor then adds it to the form.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            if (this.tl_itens == null)
                CreateTreeList();

            LayoutViewEdit.AddRows(5);
            LayoutViewEdit
                .GetRow()
                    .NewItem(this.lc_aviso, 1, 8, 1, true)
                    .BackToRow()
                .NewItem(this.btn_gerar, 9, 4, 1, true) //button
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(this.te_filtro, 5, 4, 1, true)
                .BackToRow()
                .NewItem(this.btn_filtrar, 9, 2, 1, true)
                .BackToRow()
                .NewItem(this.btn_limpar_filtro, 11, 2, 1, true)
                .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(this.tl_itens, 1, true)
                .BackToRow()
                .BackToLayoutControl()
            .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Builds the selectable item list: one column per constant, a check-box column with a
        /// header image, a hidden id column and three read-only text columns, then loads the rows
        /// and sizes the columns.
        /// </summary>
        private void CreateTreeList()
        {
            this.tl_itens = LayoutControlComponentDesigner.TreeList().Create();
            this.tl_itens.Caption = "Itens disponíveis para Troca";
            this.tl_itens.Appearance.Caption.Font = this.btn_gerar.Font;
            this.tl_itens.Appearance.Caption.ForeColor = System.Drawing.Color.Black;
            this.tl_itens.OptionsView.ShowCaption = true;
            this.tl_itens.ColumnsImageList = new ImageList();
            // The image list holds a single image, which the selection column uses as its header
            // icon through ImageIndex 0.
            foreach (var Imagem in new Image[] {
                    SimpleSingleton<ResourceImage>.GetInstance().ViewForm().UserAction()
                }) (this.tl_itens.ColumnsImageList as ImageList).Images.Add(Imagem);

            // Each pair is a caption and a field name. The caption of the id column doesn't matter
            // because the column is hidden later.
            foreach (var itm in new string[][] {
                new string[] {"Selecionar?", colSelecionado},
                new string[] {"contratoitem", colIdItem},
                new string[] {"Código", colCodigoItem},
                new string[] {"Código do Equipamento", colCodigoEquip},
                new string[] {"Número de Série", colNumSerie},
            }) LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_itens, (string)itm[0], ((string)itm[1]), false);
            this.tl_itens.Columns.ToList().ForEach(col =>
            {
                // configuracoes das colunas
                switch (col.FieldName)
                {
                    // The item id stays as a hidden column so
                    // SetItensContratoParaTransferenciaEndereco can read each row's Guid without
                    // showing it.
                    case colIdItem:
                        col.Visible = false;
                        break;
                    // The selection column is the only editable one; its check editor writes the
                    // bool that SetItensContratoParaTransferenciaEndereco reads.
                    case colSelecionado:
                        col.ColumnEdit = ((RepositoryItem)LayoutControlComponentDesigner.Repository().NewCheckEdit_v2());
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
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = false;
                        col.OptionsColumn.AllowSize = true;
                        col.OptionsColumn.AllowSort = true;
                        break;
                }
            });

            // Rows are loaded before BestFitColumns so widths fit the real data; the selection
            // column is then fixed at the width chosen by the fit.
            this.FillTreeList();
            tl_itens.BestFitColumns();
            this.getColumn(colSelecionado).OptionsColumn.FixedWidth = true;

            // Clicks are handled on the whole tree, and Tl_itens_MouseClick keeps only clicks on
            // the selection column header.
            this.tl_itens.MouseClick += new MouseEventHandler(this.Tl_itens_MouseClick);
        }

        /// <summary>
        /// On a click on the selection column header, opens a menu with two items that set the
        /// check on every top-level node to true or false. Hidden nodes are changed too, but the
        /// selection step ignores them.
        /// </summary>
        private void Tl_itens_MouseClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hi = (sender as TreeList).CalcHitInfo(e.Location);
            if (hi.HitInfoType == HitInfoType.Column && hi.Column.FieldName == colSelecionado)
            {
                TreeListMenu m = new TreeListMenu(this.tl_itens);
                // Since C# 5 each foreach iteration has its own act, so each menu item's lambda
                // compares its own word: the first sets true and the second false.
                foreach (var act in new String[] { "marcar", "desmarcar" })
                {
                    m.Items.Add(new DXMenuItem(
                        $"{act.ToCapitalize()} todos",
                        (_o, _a) => tl_itens.Nodes.ToList().ForEach(delegate (TreeListNode node)
                        {
                            node[colSelecionado] = act == "marcar";
                        })));
                }
                m.Show(e.Location);
            }
        }
        /// <summary>
        /// Runs the item query on a connection from the shared connection singleton and adds one
        /// pre-ticked node per row. The values are ticked flag, item Guid, item code, equipment
        /// code and serial number, in column order. The query's quantity and value columns are not
        /// read.
        /// </summary>
        private void FillTreeList()
        {
            using (NpgsqlConnection conn = ((NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection()))
            {
                conn.Open();
                // The deal area's gerar_itens_nao_recorrentes flag picks which of the two SQL
                // texts is run.
                using (NpgsqlCommand cmd = new NpgsqlCommand(this.queryItensParaTransferenciaEndereco(this.Negocio_Origem.AreaNegocio.gerar_itens_nao_recorrentes), conn))
                {
                    cmd.Parameters.AddWithValue("id_propostaopcao", NpgsqlTypes.NpgsqlDbType.Uuid, Negocio_Origem.Proposta.propostaopcao);
                    // tipo_entrega is 0, so the NOT EXISTS in the query leaves out assets that
                    // have an order with situacao 0 whose category tipo is anything other than 0.
                    cmd.Parameters.AddWithValue("tipo_entrega", NpgsqlTypes.NpgsqlDbType.Smallint, 0);
                    using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                            tl_itens.Nodes.Add(new object[]
                            {
                                true,
                                rdr.GetGuid(0),
                                rdr.GetString(1),
                                rdr.GetString(2),
                                rdr.GetString(3),
                            });
                        rdr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns one of two queries with the same parameters and output shape: item id, item
        /// code, equipment code, serial number, quantity and value. Both start with two CTEs. The
        /// first finds, for each service object of the proposal's contracts, the highest deal
        /// number among deals whose funnel state tipo is null or not 1. The second keeps the
        /// objects whose latest deal has tiponegocio 1, dropping those whose linked order has
        /// situacao_entregaretirada 2 and situacao 2 or 5.
        /// </summary>
        private string queryItensParaTransferenciaEndereco(bool? a_nao_recorrente){
            // Only true selects the first text, so null and false both get the second. The first
            // reads the non-recurring view with quantity fixed at 1. The second reads
            // itenscontratos with its real quantity and also requires that the item has no change
            // of tipo 1 and status 0, or is not recurrent. Both drop cancelled items and items
            // matched to a closing in the encerramentos CTE.
            return a_nao_recorrente == true ?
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
        /// First throws if no column has that field name; every name passed here is one created in
        /// CreateTreeList.
        /// </summary>
        private TreeListColumn getColumn(String colName)
        {
            return this.tl_itens.Columns.Where(x => x.FieldName == colName).First();
        }

        /// <summary>
        /// Step one of processing: clears the deal's item list, then adds the Guid of each node
        /// that is both visible and ticked. With three ticked rows and one hidden by the filter,
        /// only two ids are added. Clearing first stops a repeated run from collecting ids twice.
        /// </summary>
        private void SetItensContratoParaTransferenciaEndereco()
        {
            TreeListColumn tlcSelecionado = getColumn(colSelecionado);
            TreeListColumn tlcItemContrato = getColumn(colIdItem);
            Negocio_Origem.itenscontrato.Clear();

            tl_itens.Nodes.ToList().ForEach(delegate (TreeListNode node) {
                if (node.Visible && ((bool)node[tlcSelecionado])) Negocio_Origem.itenscontrato.Add((System.Guid)node[tlcItemContrato]);
            });
        }


        /// <summary>
        /// Step two: with an empty selection it returns an ERRO result whose message asks for
        /// items. Otherwise it loads the item entities whose ids are in the list and passes them,
        /// with the deal's document, to TrocaEquipamentoLote. An OK result is built only after that
        /// call returns; if the call throws, result is never assigned and the caller's variable
        /// stays null.
        /// </summary>
        private void ProcessarTransferenciaEndereco(out APIResultSet result)
        {
            if (Negocio_Origem.itenscontrato.Count > 0)
            {
                List<ItemContratoEntity> items = new ItemContratoController().RetriveAll(x => Negocio_Origem.itenscontrato.Contains(x.itemcontrato));
                OrdemServicoController osc = new OrdemServicoController();
                osc.TrocaEquipamentoLote(Negocio_Origem.documento, items);

                result = new APIResultSet()
                {
                    Codigo = "OK",
                    Mensagem = ""
                };
            }
            else
            {
                result = new APIResultSet()
                {
                    Codigo = "ERRO",
                    Mensagem = "Nenhum item selecionado para a Troca de equipamentos"
                };
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when disposing is true and it exists, then
        /// lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the form's name, its 768x253 client size and font-based scaling, and hides the
        /// icon. It runs after GetLayout, so the layout built earlier is added to a form that
        /// already has these settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TrocaEmLoteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "TrocaEmLoteForm";
            this.ShowIcon = false;
            this.Text = "Troca em Lote";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
