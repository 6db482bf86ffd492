/*
 * A Windows Forms dialog that builds a contract closure (encerramento) request from an existing
 * deal. It lists the deal's contract items that can still be closed, lets the user filter and
 * check them, and sends the result through EncerramentoController. The constructor creates the
 * editors and then calls GetLayout, which creates the item tree and fills it directly from
 * PostgreSQL, using one of two SQL constants chosen by the deal's business-area flag. Gerar or
 * Alt+G runs three steps in order behind a progress bar: the checked visible item ids go into
 * Negocio_Origem.itenscontrato, the dates, period and virtual-order flag are copied onto the same
 * entity, and the controller processes it. Negocio_Origem is the state all of these steps share,
 * and on success the newest generated deal is opened and the dialog closes.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Negocio;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraTreeList.Columns;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Dialog created with the source deal; it holds its own EncerramentoController for the final
    /// processing step.
    /// </summary>
    public class EncerramentoFromOriginal : Form
    {
        private ConfigLabelController conf = new ConfigLabelController();
        /// <summary>
        /// Default caption word for the title, the conclusion-date label and the success message;
        /// the constructor replaces it with the configured retorno_encerramento label when that
        /// label is not empty.
        /// </summary>
        private string labelEncerramentoRetorno = "Encerramento";
        private System.ComponentModel.IContainer components = null;

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private DateEdit de_conclusao { get; set; }
        private LabelControl lc_aviso { get; set; }
        private SimpleButton btn_gerar { get; set; }
        private EncerramentoController Controller { get; set; }
        private ComboBoxEdit cb_periodo { get; set; }
        private CheckEdit ck_os_virtual { get; set; }
        private DateEdit de_datadeentrega { get; set; }
        /// <summary>
        /// The deal this dialog starts from; the selected item ids, dates, period and virtual-order
        /// flag are written back onto this same object before it is handed to the controller.
        /// </summary>
        private NegocioEntity Negocio_Origem { get; set; }
        private BarManager manager { get; set; }

        /// <summary>
        /// Field names of the tree columns. They must match the names given to CreateColumnTree,
        /// because getColumn and the node indexers look columns up by them.
        /// </summary>
        private const string colSelecionado = "item_selecionado";
        private const string colIdItem = "id_itemcontrato";
        private const string colCodigoItem = "codigo_item";
        private const string colQtd = "qtd";
        private const string colValor = "valor";
        private const string colCodigoEquip = "codigo_equip";
        private const string colNumSerie = "numero_serie";

        private TreeList tl_itens { get; set; }
        private TextEdit te_filtro { get; set; }
        private SimpleButton btn_filtrar { get; set; }
        private SimpleButton btn_limpar_filtro { get; set; }

        private void EventProcessarOnClick(object Sender, EventArgs e)
        {
            // A closure date earlier than prazo_minimo_devolucao needs confirmation. With a
            // minimum of the 10th, choosing the 9th asks and choosing the 10th passes without
            // asking, the same strict comparison that drives the red warning.
            if (Negocio_Origem.prazo_minimo_devolucao > de_conclusao.DateTime && !GUI.QuestionMessage("Confirmar encerramento antecipado do contrato?")) return;

            // Stays null unless the third step assigns it, and the check below reports that as not
            // processed.
            APIResultSet apiresult = null;
            // The steps run in list order, each under its matching caption; the item list has to
            // be built before ProcessFromOriginal tests its count.
            MiscelaniaExtensionForm.ProcessWithProgressBar("Gerando pedido de encerramento",
                new List<string> { "Selecionando itens", "Formatando dados", "Processando pedido de encerramento" }.ToList(),
                new List<Action> { SetItensContratoParaEncerramento, ParserTo, () => ProcessFromOriginal(out apiresult) });

            if (apiresult == null)
            {
                GUI.ErrorMessage("O processamento não foi realizado");
            }
            else
            {

                // A result from the controller, or the local "no items" result, arrives here, and
                // its message is shown as the error text.
                if (apiresult.HasError())
                {
                    GUI.ErrorMessage(apiresult.Mensagem);
                }
                else
                {
                    GUI.InfoMessage(labelEncerramentoRetorno + " Gerado com sucesso!");

                    NegocioEntity negocioGerado;
                    // A separate controller in a using block looks up deals whose documento_origem
                    // is the source document, ordered by lastupdate with the flag set to true; the
                    // first one is taken as the deal just generated.
                    using (var ctr = new EncerramentoController())
                        negocioGerado = ctr.RetriveAll(x => x.documento_origem == Negocio_Origem.documento, y => (DateTime)y.lastupdate, true).FirstOrDefault();

                    // When no generated deal is found nothing is opened, but the dialog still
                    // closes.
                    if (negocioGerado != null)
                        YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new EncerramentoViewEdit(), YodaViewLayoutMode.Web, negocioGerado).ShowModal();

                    Close();
                };
            };
        }

        /// <summary>
        /// The order of construction matters: the source deal and btn_gerar must exist before
        /// GetLayout, because GetLayout creates the tree, copies the button font and queries the
        /// database.
        /// </summary>
        public EncerramentoFromOriginal(NegocioEntity a_entity)
        {
            // An empty configured label keeps the default "Encerramento".
            var texto = conf.RetornaValorLabel("retorno_encerramento");
            if (texto != "") labelEncerramentoRetorno = texto;

            Negocio_Origem = a_entity;

            Text = labelEncerramentoRetorno;

            // KeyPreview lets the form receive keys before the focused editor does, so
            // Encerramento_KeyDown can catch Alt+G.
            KeyPreview = true;
            KeyDown += Encerramento_KeyDown;

            LayoutViewEdit = new TableLayoutControlDesigner();

            Controller = new EncerramentoController();

            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            // The minimum height becomes the current form height plus 185 pixels; the width stays
            // as it was.
            MinimumSize = new System.Drawing.Size(MinimumSize.Width, this.Size.Height + 185);

            manager = LayoutControlComponentDesigner.BarManager().Create();
            manager.ShowShortcutInScreenTips = true;
            de_conclusao = LayoutControlComponentDesigner.DateEdit().Create();
            // Subscribed before the initial call at the end, so every later date change refreshes
            // the warning.
            de_conclusao.DateTimeChanged += Conclusao_Changed;

            de_datadeentrega = LayoutControlComponentDesigner.DateEdit().Create();

            lc_aviso = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_aviso.ForeColor = System.Drawing.Color.Red;
            // Wrapping lets the two-line warning fit the eight layout columns it is given.
            lc_aviso.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

            btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton(a_image: null);
            // The ampersand makes Alt+G the button's mnemonic, which matches the form-level
            // shortcut.
            btn_gerar.Text = "&Gerar";
            btn_gerar.Click += EventProcessarOnClick;

            cb_periodo = LayoutControlComponentDesigner.ComboBox().Create<Periodo>(false, true);
            ck_os_virtual = LayoutControlComponentDesigner.CheckEdit().Create("");
            // The period starts at Periodo.Integral, which gives ParserTo's cast a value when the
            // user never touches the combo.
            cb_periodo.EditValue = Periodo.Integral;

            te_filtro = LayoutControlComponentDesigner.TextEdit().Create();
            btn_filtrar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find());
            btn_filtrar.Click += Btn_filtrar_Click;
            btn_limpar_filtro = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Close());
            btn_limpar_filtro.Click += Btn_limpar_filtro_Click;

            // Builds the whole layout and fills the item tree from the database before the form is
            // shown.
            GetLayout();

            InitializeComponent();

            // The layout control is added only after InitializeComponent has set the base size and
            // scaling.
            Controls.Add(LayoutViewEdit.Layout);

            // A null sender and null args are enough because the handler ignores them; this sets
            // the warning for the initial date.
            Conclusao_Changed(null, null);
        }

        private void Btn_limpar_filtro_Click(object sender, EventArgs e)
        {
            // Shows every top-level node again but leaves the filter text and the check marks
            // unchanged.
            tl_itens.Nodes.ToList().ForEach(n => n.Visible = true);
        }

        private void Btn_filtrar_Click(object sender, EventArgs e)
        {
            // Each node is hidden, then shown again if any ';'-separated token, lower-cased and
            // trimmed, occurs in its item code, equipment code or serial number. For "ab; 12", a
            // node with serial X123 shows. An empty token, as from an empty box, matches every
            // node. Hidden nodes are left out when items are submitted.
            tl_itens.Nodes.ToList().ForEach(node =>
            {
                node.Visible = false;
                new List<string>() { colCodigoEquip, colCodigoItem, colNumSerie }.ForEach(col =>
                    te_filtro.Text.ToLower().Split(';').ToList().ForEach(filtro =>
                    {
                        // Once a node is visible, later tokens and columns no longer change it.
                        if(!node.Visible) node.Visible = node[col].ToString().ToLower().Contains(filtro.ToLower().Trim());
                    }));
            });
        }



        private void Conclusao_Changed(object sender, EventArgs e)
        {
            // The warning appears only when the chosen date is strictly before the minimum return
            // date; otherwise the text is emptied.
            lc_aviso.Text = (de_conclusao.DateTime < Negocio_Origem.prazo_minimo_devolucao) ? $"Se o contrato for encerrado numa data anterior a {Negocio_Origem.prazo_minimo_devolucao:d} poderá\r\nser aplicada uma multa." : "";

        }

        private void Encerramento_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key handled and suppressed stops Alt+G from also reaching the focused
            // editor, and then the normal Gerar path runs.
            if (e.Alt && e.KeyCode == Keys.G)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                EventProcessarOnClick(null, null);
            }
        }



        /// <summary>
        /// Arranges the controls in four rows. Start columns and spans run from column 1 to column
        /// 12: warning and button, then the three date and period editors, then the virtual-order
        /// check with the filter, and finally the item tree.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            // The tree is created and filled only on the first call.
            if (tl_itens == null) CreateTreeList();

            LayoutViewEdit
                .AddRows(4)

                .GetRow()
                    .NewItem(lc_aviso, 1, 8, 1)
                    .BackToRow()
                    .NewItem(btn_gerar, 9, 4, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(de_conclusao, 1, 4, 1).SetItemText("Previsão de " + labelEncerramentoRetorno)
                .BackToRow()
                .NewItem(de_datadeentrega, 5, 4, 1).SetItemText("Previsão de Retirada")
               .BackToRow()
                .NewItem(cb_periodo, 9, 4, 1).SetItemText("Período de Retirada")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()

               .NewItem(ck_os_virtual, 1, 4, 1).SetItemText("OS Virtual")
                .BackToRow()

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

                .BackToLayoutControl();

            // Build must come after all rows and items are defined; the returned designer's Layout
            // is what the constructor adds to the form.
            LayoutViewEdit.Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Copies the editor values onto the source deal just before processing.
        /// </summary>
        private void ParserTo()
        {
            // Convert.ToDateTime turns a null EditValue into DateTime.MinValue instead of failing.
            Negocio_Origem.datadeentrega_retirada = Convert.ToDateTime(de_datadeentrega.EditValue);
            Negocio_Origem.datadonegocio = Convert.ToDateTime(de_conclusao.EditValue);
            // Unboxing to Periodo needs the combo to still hold a Periodo value.
            Negocio_Origem.periodoentrega_retirada = (Periodo)cb_periodo.EditValue;
            Negocio_Origem.os_virtual = ck_os_virtual.Checked;

        }

        public const string t_recorrente =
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

        /// <summary>
        /// Same filters as t_recorrente, but items come from the
        /// vw_itemcontrato_locacao_naorecorrente view, the quantity is the constant 1, and pending
        /// alterations are not checked. In both queries a closure matches an item when its
        /// id_item_faturamento is null or equal to the item's, or when it names the same
        /// itemcontrato. For example, a closure with a null billing item blocks every item of that
        /// asset on that contract that has a billing item.
        /// </summary>
        public const string t_nao_recorrente =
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
  ))";

        /// <summary>
        /// Creates the item tree, defines and configures its columns, loads the rows, sizes the
        /// columns and hooks the header menu.
        /// </summary>
        private void CreateTreeList()
        {
            tl_itens = LayoutControlComponentDesigner.TreeList().Create();
            tl_itens.Caption = "Itens do contrato para encerramento";
            tl_itens.Appearance.Caption.Font = this.btn_gerar.Font;

            tl_itens.Appearance.Caption.ForeColor = System.Drawing.Color.Black;

            tl_itens.OptionsView.ShowCaption = true;

            tl_itens.ColumnsImageList = new System.Windows.Forms.ImageList();

            // A one-image list, so the selection column's ImageIndex 0 refers to this image.
            new[] { SimpleSingleton<ResourceImage>.GetInstance().ViewForm().UserAction() }.ToList().ForEach(i => (tl_itens.ColumnsImageList as System.Windows.Forms.ImageList).Images.Add(i));

            // Caption and field-name pairs, created in this order; FillTreeList adds the node
            // values in the same positions.
            new[] {
                new string[]{"Selecionar?", colSelecionado},
                new string[]{"contratoitem", colIdItem},
                new string[]{"Código", colCodigoItem},
                new string[]{"Código do Equipamento", colCodigoEquip},
                new string[]{"Número de Série", colNumSerie},
                new string[]{"Quantidade", colQtd},
                new string[]{"Valor", colValor},
            }.ToList().ForEach(each => LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itens, each[0], each[1]));


            tl_itens.Columns.ToList().ForEach(col => {
                switch (col.FieldName)
                {
                    // The id and value columns stay hidden but keep their data; the id is what
                    // gets submitted.
                    case colIdItem:
                    case colValor:
                        col.Visible = false;
                        break;
                    // The only editable column, shown as a check box.
                    case colSelecionado:
                        col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = true;
                        col.OptionsColumn.AllowFocus = true;
                        col.OptionsColumn.AllowSize = true;
                        col.ImageIndex = 0;
                        col.ImageAlignment = System.Drawing.StringAlignment.Center;
                        col.MinWidth = 50;
                        break;
                    // Read-only, sortable data columns.
                    case colCodigoItem:
                    case colCodigoEquip:
                    case colNumSerie:
                    case colQtd:
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = false;
                        col.OptionsColumn.AllowSize = true;
                        col.OptionsColumn.AllowSort = true;
                        break;
                    default:
                        break;
                }
            });

            // Filled before BestFitColumns, so the widths fit the loaded text.
            FillTreeList();

            tl_itens.BestFitColumns();

            // Fixed only after best fit, so the check column keeps its fitted width.
            getColumn(colSelecionado).OptionsColumn.FixedWidth = true;
            
            tl_itens.MouseClick += Tl_itens_MouseClick;
        }

        private void Tl_itens_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Hit testing tells a click on a column header apart from a click on the cells.
            TreeListHitInfo info = (sender as TreeList).CalcHitInfo(e.Location);

            // The menu appears only for the header of the selection column.
            if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column && info.Column.FieldName == colSelecionado)
            {
                var menu = new DevExpress.XtraTreeList.Menu.TreeListMenu(this.tl_itens);

                new List<string> { "marcar", "desmarcar" }.ToArray().ToList().ForEach(act =>
                {
                    // Each menu item sets the selection cell of every top-level node, hidden ones
                    // included, to true for "marcar" and to false for "desmarcar".
                    menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem($"{act.ToCapitalize()} todos", (_o, _a) => this.tl_itens.Nodes.ToList().ForEach(node => node[colSelecionado] = (act == "marcar"))));
                });
                menu.Show(e.Location);
            };
        }
        private void FillTreeList()
        {
            // The connection is disposed at the end of the using block, even if the query throws.
            using (var conn = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection() as NpgsqlConnection)
            {
                conn.Open();
                // The deal's business area decides which of the two queries runs.
                using (var cmd = new NpgsqlCommand(queryItensParaEncerramento(Negocio_Origem.AreaNegocio.gerar_itens_nao_recorrentes), conn))
                {
                    cmd.Parameters.AddWithValue("id_propostaopcao", NpgsqlDbType.Uuid, Negocio_Origem.Proposta.propostaopcao);
                    // tipo_entrega is 0, so the NOT EXISTS clause excludes assets with a
                    // situacao-0 service order in any category whose tipo is not 0.
                    cmd.Parameters.AddWithValue("tipo_entrega", NpgsqlDbType.Smallint, 0);

                    using (var sdr = cmd.ExecuteReader())
                    {
                        // Each row becomes a node that is checked by default. Reader positions 0
                        // to 5 fill the id, item code, equipment code, serial number, quantity and
                        // value, after the leading selection value.
                        while (sdr.Read())
                            tl_itens.Nodes.Add(new object[] { true, sdr.GetGuid(0), sdr.GetString(1), sdr.GetString(2), sdr.GetString(3), sdr.GetDecimal(4), sdr.GetDecimal(5) });

                        sdr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Only an explicit true selects the non-recurring query; false and null both select
        /// t_recorrente.
        /// </summary>
        private string queryItensParaEncerramento(bool? a_nao_recorrente)
        {
            return (a_nao_recorrente == true) ? t_nao_recorrente : t_recorrente;
        }

        /// <summary>
        /// First throws InvalidOperationException when no column has that field name.
        /// </summary>
        private TreeListColumn getColumn(string colName) =>
            tl_itens.Columns.Where(x => x.FieldName == colName).First();

        private void SetItensContratoParaEncerramento()
        {
            var tlcSelecionado = this.getColumn(colSelecionado);
            var tlcItemContrato = this.getColumn(colIdItem);
            // Cleared first, so a repeated Gerar does not add the same ids twice.
            Negocio_Origem.itenscontrato.Clear();
            this.tl_itens.Nodes.ToList().ForEach(node =>
            {
                // Only nodes that are both visible after filtering and checked are sent.
                if (node.Visible && (bool)node[tlcSelecionado]) Negocio_Origem.itenscontrato.Add((Guid)node[tlcItemContrato]);
            });
        }
        private void ProcessFromOriginal(out APIResultSet result)
        {
            // With nothing selected the controller is not called, and an error result with Codigo
            // "ERRO" and an explanatory message is returned instead.
            result = (Negocio_Origem.itenscontrato.Count > 0) ? Controller.ProcessFromOriginal(Negocio_Origem) : new APIResultSet { Codigo = "ERRO", Mensagem = "Nenhum item selecionado para o encerramento" };
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists, then lets the base form release its
            // own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup, run after GetLayout: it sets font-based scaling and the base
        /// client size of 768 by 253 that the layout control is later added into.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "EncerramentoFromOriginal";
            this.ShowIcon = false;
            this.Text = "Encerramento";
            this.ResumeLayout(false);
        }
    }
}
