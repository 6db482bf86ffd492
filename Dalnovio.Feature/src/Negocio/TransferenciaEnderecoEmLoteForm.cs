/*
 * Shows a window that lists the contract items of a business deal's proposal that can have their
 * address transferred, lets the user filter and check them, and sends the checked ones to the
 * service-order controller for batch transfer. The constructor builds the controls, then GetLayout
 * creates the tree list, and FillTreeList loads its rows from one of two SQL queries. Which query
 * runs depends on the deal's business area flag. The Processar button, or Alt+G, runs three steps
 * in order under a progress bar: the checked, visible rows are copied into
 * Negocio_Origem.itenscontrato, ParserTo runs, and those ids are handed to
 * OrdemServicoController.TransferenciaMesmoEquipamentoLote. That list on Negocio_Origem is the
 * state the steps share, and it is cleared and refilled on every run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Npgsql;
using NpgsqlTypes;

namespace Dalnovio.Feature.Negocio
{
    using AreaNegocio;
    using Participante;
    /// <summary>
    /// Builds its whole UI in code: the designer method only sets size and caption, and the real
    /// content is the layout control added at the end of the constructor.
    /// </summary>
    public class TransferenciaEnderecoEmLoteForm : Form
    {
        /// <summary>
        /// Receives the rows built in GetLayout; its Layout control is added to the form after
        /// InitializeComponent.
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        #region Child Components
        private DateEdit de_conclusao { get; set; }
        private LabelControl lc_aviso { get; set; }
        private SimpleButton btn_gerar { get; set; }
        private EncerramentoController Controller { get; set; }
        #endregion

        #region Fields
        private DateEdit de_datadeentrega { get; set; }
        /// <summary>
        /// Supplies the proposal id and area flag for the query and the document for the transfer;
        /// its itenscontrato list is overwritten by every processing run.
        /// </summary>
        private NegocioEntity Negocio_Origem { get; set; }
        #endregion

        private BarManager manager { get; set; }
        private TreeList tl_itens { get; set; }
        private TextEdit te_filtro { get; set; }
        private SimpleButton btn_filtrar { get; set; }
        private SimpleButton btn_limpar_filtro { get; set; }
        private SearchLookUpEdit le_areanegocio { get; set; }
        private AreaNegocio.AreaNegocioSimpleViewLookup AreaNegocioLookup { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        private Participante.ClienteSimpleViewLookup ClienteLookup { get; set; }
       
        /// <summary>
        /// Field names of the tree list columns. Node cells are read by these names, and the value
        /// array in FillTreeList must follow the order in which CreateTreeList creates the columns.
        /// </summary>
        private const string colSelecionado = "item_selecionado";
        private const string colIdItem = "id_itemcontrato";
        private const string colCodigoItem = "codigo_item";
        private const string colCodigoEquip = "codigo_equip";
        private const string colNumSerie = "numero_serie";

        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        /// <summary>
        /// Shared by the Processar button and the Alt+G shortcut, so it ignores its arguments.
        /// </summary>
        private void EventProcessarOnClick(object Sender, EventArgs e)
        {
            // Starts as null and is only assigned by the third step, so the null check below
            // reports a run in which that step never set it.
            APIResultSet apiresult = null;
            // Captions pair with actions by position. The order matters because
            // ProcessarTransferenciaEndereco reads the ids that the first step has just written
            // into Negocio_Origem.itenscontrato.
            MiscelaniaExtensionForm.ProcessWithProgressBar(
                "Transferência Endereço",
                new string[] { "Selecionando itens", "Formatando dados", "Processando" }.ToList(),
                new Action[] {
                    () => SetItensContratoParaTransferenciaEndereco(),
                    () => ParserTo(),
                    () => ProcessarTransferenciaEndereco(out apiresult)
                }.ToList()
            );

            // Only success closes the form; on either error branch it stays open so the user can
            // change the selection and try again.
            if (apiresult == null)
                GUI.ErrorMessage("O processamento não foi realizado");
            else if (apiresult.HasError())
            {
                GUI.ErrorMessage(apiresult.Mensagem);
            }
            else
            {
                GUI.InfoMessage(string.Format(" Gerado com sucesso!"));
                this.Close();
            }
        }

        private ConfigLabelController conf = new ConfigLabelController();
        private IContainer components = null;

        /// <summary>
        /// The contract gives the minimum dates and the establishment that limits the area lookup.
        /// The controls must exist before GetLayout places them, and InitializeComponent runs
        /// before the layout is added to Controls.
        /// </summary>
        public TransferenciaEnderecoEmLoteForm(NegocioEntity a_negocio, ContratoEntity a_contrato)
        {
            Negocio_Origem = a_negocio;
            this.Text = "Transferência de Endereço em Lote";
            this.KeyPreview = true;
            this.KeyDown += TransferenciaEndereco_KeyDown;
            LayoutViewEdit = new TableLayoutControlDesigner();
            Controller = new EncerramentoController();

            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            // Evaluated before InitializeComponent sets ClientSize, so the height used is the
            // form's size at construction plus 300.
            this.MinimumSize = new Size(this.MinimumSize.Width, this.Size.Height + 300);

            manager = LayoutControlComponentDesigner.BarManager().Create();
            manager.ShowShortcutInScreenTips = true;

            de_conclusao = LayoutControlComponentDesigner.DateEdit().Create();
            // Converts the start date through its text form, so parsing follows the current
            // culture, and text that does not parse throws here.
            de_conclusao.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());

            de_datadeentrega = LayoutControlComponentDesigner.DateEdit().Create();
            de_datadeentrega.Properties.MinValue = DateTime.Parse(a_contrato.datainicial.ToString());

            lc_aviso = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_aviso.ForeColor = System.Drawing.Color.Red;
            lc_aviso.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

            //Botao Gerar
            btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            btn_gerar.Text = "Processar";
            // Same handler as the Alt+G shortcut in TransferenciaEndereco_KeyDown.
            btn_gerar.Click += new EventHandler(EventProcessarOnClick);

            te_filtro = LayoutControlComponentDesigner.TextEdit().Create();

            btn_filtrar = LayoutControlComponentDesigner.Button().CreateSimpleButton(ResourceImage.GetInstance().ViewForm().Find());
            btn_filtrar.Click += Btn_filtrar_Click;

            btn_limpar_filtro = LayoutControlComponentDesigner.Button().CreateSimpleButton(ResourceImage.GetInstance().ViewForm().Close());
            btn_limpar_filtro.Click += Btn_limpar_filtro_Click;

            //Lookup AreaNegocio
            le_areanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            AreaNegocioLookup = new AreaNegocioSimpleViewLookup(new YodaViewEdit<AreaNegocioEntity>("No caption defined."), le_areanegocio, null);
            AreaNegocioLookup.ClearConstraints();
            // The establishment is read through a delegate, so the lookup asks for it when it
            // needs the value rather than storing it now.
            AreaNegocioLookup.PushConstraint("id_estabelecimento", new YodaViewGetCurrentValue(() => a_contrato.estabelecimento));
            // Constraints are pushed before Init and Refresh so the first load is already limited
            // to the contract's establishment.
            AreaNegocioLookup.Init();
            AreaNegocioLookup.Refresh();

            // Choosing an area enables and repopulates the client lookup.
            AreaNegocioLookup.RegisterEventOnChanged(AreaNegocioOnChange);

            //Lookup Cliente
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create();
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            // Created without constraints; it stays disabled until an area is chosen, and then
            // only AreaNegocioOnChange sets its conditions.
            ClienteLookup = new Participante.ClienteSimpleViewLookup(new YodaViewEdit<ClienteSimpleEntity>("No caption defined."), le_cliente, te_cliente);
            ClienteLookup.ClearConstraints();
            ClienteLookup.Init();

            //Definesn cliente como readonly, apenas a areanegocio deve restringilo
            le_cliente.Enabled = false;

            GetLayout();

            InitializeComponent();
            this.Controls.Add(LayoutViewEdit.Layout);

        }
        /// <summary>
        /// Clears the current client and any earlier conditions so choices from a previous area do
        /// not pile up. It then limits clients to the ids returned by a subquery on
        /// locacoes.clientesareasnegocios, keyed by the area's proposta_operacao passed through
        /// ToQuotedStr, and reloads.
        /// </summary>
        private void AreaNegocioOnChange(AreaNegocioEntity a_areaNegocio)
        {
            le_cliente.Enabled = true;
            le_cliente.EditValue = null;
            ClienteLookup.ClearConditions();
            string sub_busca_user = $@"(select cliente from locacoes.clientesareasnegocios where areanegocio = {a_areaNegocio.proposta_operacao.ToQuotedStr()}) ";

            ClienteLookup.PushCondition(new YodaExpConditionIn<ClienteEntity>("id", sub_busca_user));
            ClienteLookup.Refresh();
        }

        /// <summary>
        /// Shows every root node again; FillTreeList only adds root nodes, so this covers every
        /// row.
        /// </summary>
        private void Btn_limpar_filtro_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(n => n.Visible = true);
        }

        /// <summary>
        /// Each node is hidden, then shown again if any of the three code columns contains any
        /// ';'-separated term, ignoring case and surrounding spaces. For example, "ab; 12" shows a
        /// node whose serial number holds "X12". An empty filter, or an empty term as in "a;;b",
        /// matches every node because Contains("") is true. Hidden nodes are skipped when
        /// processing, so the filter also narrows what is submitted.
        /// </summary>
        private void Btn_filtrar_Click(object sender, EventArgs e)
        {
            tl_itens.Nodes.ToList().ForEach(node =>
            {
                node.Visible = false;

                new string[] { colCodigoEquip, colCodigoItem, colNumSerie }.ToList().ForEach(col =>
                    te_filtro.Text.ToLower().Split(';').ToList().ForEach(filtro =>
                    {
                        // Once one column and term match, the node is visible and the remaining
                        // checks are skipped.
                        if (!node.Visible) node.Visible = node[col].ToString().ToLower().Contains(filtro.ToLower().Trim());
                    })
                );
            });
        }
        /// <summary>
        /// KeyPreview is set in the constructor, so Alt+G reaches this handler even when a child
        /// control has focus.
        /// </summary>
        private void TransferenciaEndereco_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.G)
            {
                EventProcessarOnClick(null, null);
            }
        }

        /// <summary>
        /// Creates and fills the tree list on the first call, which queries the database. Five rows
        /// are added and three are filled in order: warning label with the Processar button, filter
        /// box with its two buttons, and then the tree list.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            if (tl_itens == null)
                CreateTreeList();

            LayoutViewEdit.AddRows(5);
            LayoutViewEdit
                .GetRow()
                    .NewItem(lc_aviso, 1, 8, 1)
                .BackToRow()
                    .NewItem(btn_gerar, 9, 4, 1)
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
                    .NewItem(tl_itens)
                .BackToRow()
                .BackToLayoutControl()
            .Build();

            return LayoutViewEdit;
        }
        private void ParserTo()
        {
        }
        /// <summary>
        /// The column order set here fixes the order of the values each node gets in FillTreeList.
        /// </summary>
        private void CreateTreeList()
        {
            tl_itens = LayoutControlComponentDesigner.TreeList().Create();

            tl_itens.Caption = "Itens disponíveis para Transferência de endereço";
            // Borrows the button's font so the caption matches it.
            tl_itens.Appearance.Caption.Font = btn_gerar.Font; //Aumentar o tamanho da caption
            tl_itens.Appearance.Caption.ForeColor = System.Drawing.Color.Black;
            tl_itens.OptionsView.ShowCaption = true;

            //Image List para o cabeçalho
            tl_itens.ColumnsImageList = new ImageList();
            new Image[] {
                ResourceImage.GetInstance().ViewForm().UserAction()
            }.ToList().ForEach(icon => (tl_itens.ColumnsImageList as ImageList).Images.Add(icon));

            // Each pair is caption then field name.
            new string[][]
            {
                new string[] { "Selecionar?", colSelecionado },
                new string[] { "contratoitem", colIdItem },
                new string[] { "Código", colCodigoItem },
                new string[] { "Código do Equipamento", colCodigoEquip },
                new string[] { "Número de Série", colNumSerie }
            }.ToList().ForEach(conf => LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itens, conf[0], conf[1]));

            // The item id column is hidden but kept so SetItensContratoParaTransferenciaEndereco
            // can read each node's Guid. Only the selection column is editable; the three code
            // columns are read-only and sortable.
            tl_itens.Columns.ToList().ForEach(col =>
            {
                switch (col.FieldName)
                {
                    case colIdItem:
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
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = false;
                        col.OptionsColumn.AllowSize = true;
                        col.OptionsColumn.AllowSort = true;
                        break;

                }
            });

            // Rows are loaded before BestFitColumns so the widths fit the data. The selection
            // column is fixed only after that fit.
            FillTreeList();

            tl_itens.BestFitColumns();
            getColumn(colSelecionado).OptionsColumn.FixedWidth = true;

            tl_itens.MouseClick += Tl_itens_MouseClick;
        }
        /// <summary>
        /// Only a click on the selection column header opens a menu. Its two entries set the check
        /// of every root node, hidden ones included, to true for "marcar" and false for
        /// "desmarcar". Hidden nodes are still skipped at processing because of the Visible test
        /// there.
        /// </summary>
        private void Tl_itens_MouseClick(object sender, MouseEventArgs e)
        {
            var info = (sender as TreeList).CalcHitInfo(e.Location);

            if (info.HitInfoType == HitInfoType.Column && info.Column.FieldName == colSelecionado)
            {
                var menu = new TreeListMenu(this.tl_itens);
                new string[] { "marcar", "desmarcar" }.ToList().ForEach(act => menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem($"{act.ToCapitalize()} todos", (_o, _a) => tl_itens.Nodes.ToList().ForEach(node => { node[colSelecionado] = (act == "marcar"); }))));
                menu.Show(e.Location);
            }
        }
        /// <summary>
        /// Opens a connection from the shared singleton and picks the query by
        /// AreaNegocio.gerar_itens_nao_recorrentes. It binds the proposal option as a uuid and
        /// tipo_entrega as a smallint 0. Each row becomes a root node that starts checked and holds
        /// item id, item code, equipment code and serial number from result columns 0 to 3;
        /// GetString needs non-null text in columns 1 to 3.
        /// </summary>
        private void FillTreeList()
        {
            using (NpgsqlConnection conn = (NpgsqlConnection)DataBaseConnSingleton.GetInstance().GetConn().GetDBConnection())
            {
                conn.Open();

                using (var comm = new NpgsqlCommand(queryItensParaTransferenciaEndereco(Negocio_Origem.AreaNegocio.gerar_itens_nao_recorrentes), conn))
                {
                    comm.Parameters.AddWithValue("id_propostaopcao", NpgsqlDbType.Uuid, this.Negocio_Origem.Proposta.propostaopcao);
                    comm.Parameters.AddWithValue("tipo_entrega", NpgsqlDbType.Smallint, 0);
                    using (NpgsqlDataReader dr = comm.ExecuteReader())
                    {

                        while (dr.Read())
                            tl_itens.Nodes.Add(new object[] { true, dr.GetGuid(0), dr.GetString(1), dr.GetString(2), dr.GetString(3) });

                        dr.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Query que retorna os itens validos para tranferencia de endereçco 
        /// de um contrato a partir de uma proposta. een suam situacao de retirada 
        /// e ou entrega esteja pendent
        /// </summary>
        /// <returns></returns>
        private string queryItensParaTransferenciaEndereco(bool? a_nao_recorrente)
        {
            // Only true picks the first query, so both null and false take the second. Both share
            // two CTEs. t_encerramento_mais_recente keeps, per service object on this proposal's
            // contracts, the highest deal number among deals whose funnel-state tipo is null or
            // not 1. encerramentos maps those numbers back to deals with tiponegocio 1 and their
            // proposal lines, dropping lines whose service-order link has situacao_entregaretirada
            // 2 while the order's situacao is 2 or 5.
            if (a_nao_recorrente == true)
            {
                // Reads items from vw_itemcontrato_locacao_naorecorrente and returns the constant
                // 1 where the other query returns quantidade. It has no test on
                // alteracoescontratos. An item is kept when it is not cancelled, has no matching
                // encerramentos row, and its asset has no service order with situacao 0 whose
                // category tipo differs from @tipo_entrega. In the encerramentos join, a null
                // billing item on the closing line makes the coalesce compare the item's own
                // id_item_faturamento with itself; if the item's value is also null, only the
                // itemcontrato equality can match.
                return @"WITH t_encerramento_mais_recente AS (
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
  ))";//preferi passar todos fixos pois db já gera o plano de execuçao
            }



            // Same CTEs and exclusions as the first query, but it reads financas.itenscontratos
            // and returns quantidade. It also requires that the item has no alteracoescontratos
            // row with tipo 1 and status 0, unless the item is not recurrent. For example, a
            // recurrent item with such a pending change is left out, while a non-recurrent one is
            // kept either way.
            return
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
        /// First throws if no column has the name. CreateTreeList creates all five fields, so these
        /// lookups work once the tree list exists.
        /// </summary>
        private TreeListColumn getColumn(String colName)
        {
            return tl_itens.Columns.Where(x => x.FieldName == colName).First();
        }
        /// <summary>
        /// Rebuilds the shared id list from nodes that are both visible and checked. For three rows
        /// where one checked row is hidden by the filter and one is unchecked, only one id is
        /// added. The check cell holds a bool, from FillTreeList or the check editor.
        /// </summary>
        private void SetItensContratoParaTransferenciaEndereco()
        {
            var tlcSelecionado = getColumn(colSelecionado);
            var tlcItemContrato = getColumn(colIdItem);

            Negocio_Origem.itenscontrato.Clear();

            //adiciona apenas os checados para gerar o negocio de substitução (itenscontrato)
            tl_itens.Nodes.ToList().ForEach(node => { if (node.Visible && (bool)node[tlcSelecionado]) Negocio_Origem.itenscontrato.Add((Guid)node[tlcItemContrato]); });
        }
        /// <summary>
        /// An empty selection yields an "ERRO" result with a message and no transfer. Otherwise it
        /// loads the full item records whose ids are in the list and passes them with the deal's
        /// document to TransferenciaMesmoEquipamentoLote. The "OK" result is set once that call
        /// returns.
        /// </summary>
        private void ProcessarTransferenciaEndereco(out APIResultSet result)
        {
            if (Negocio_Origem.itenscontrato.Count > 0)
            {
                var itenscontrato = new ItemContratoController().RetriveAll(x => Negocio_Origem.itenscontrato.Contains(x.itemcontrato));
                var os_controller = new OrdemServicoController();
                os_controller.TransferenciaMesmoEquipamentoLote(Negocio_Origem.documento, itenscontrato);
                result = new APIResultSet() { Codigo = "OK", Mensagem = "" };
            }
            else
            {
                result = new APIResultSet() { Codigo = "ERRO", Mensagem = "Nenhum item selecionado para a Transferência de equipamentos" };
            }
        }
        /// <summary>
        /// Lets the base form dispose its child controls, including the layout control added in the
        /// constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransferenciaEnderecoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "TransferenciaEnderecoForm";
            this.ShowIcon = false;
            this.Text = "Transferência Endereço";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
