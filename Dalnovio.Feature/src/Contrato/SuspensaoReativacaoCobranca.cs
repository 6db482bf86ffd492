/*
 * Shows a dialog that lists a contract's items in a tree list and, on Aplicar, records a
 * suspension or a reactivation of billing for each checked item through the API. The constructor's
 * flag picks the mode, which decides the date column's caption, which items are loaded, an extra
 * suspension-date column for reactivation and the date checks. Each row keeps its item entity in
 * Tag, and the date typed into the row drives the day count and amount of the discount occurrence
 * that is sent. Aplicar commits the pending cell edit, validates the checked rows, sends the
 * occurrences and then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Columns;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Npgsql;
using Dalnovio.API;
namespace Dalnovio.Feature.Contrato
{
	public class SuspensaoReativacaoCobranca : Form
	{
		#region Constantes
		/// <summary>
		/// Field names shared by column creation, the positional node values in FillTreelist and
		/// every GetValue/SetValue lookup. The lookups use First(), which throws if no column
		/// carries that field name.
		/// </summary>
		private const string columnSelecionado = "selecionado";
		private const string columnItemContrato = "itemcontrato";
		private const string columnSituacao = "situacao";
		private const string columnData = "data";
		private const string columnUltimaDataProcessamento = "ultimadataprocessamento";
		/// <summary>
		/// This field gets a column only in reactivation mode, where it shows the item's stored
		/// suspension date.
		/// </summary>
		private const string columnUltimaDataSuspensao = "datasuspensao";
		#endregion

		#region Componentes
		protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
		DevExpress.XtraEditors.DateEdit de_conclusao { get; set; }
		DevExpress.XtraTreeList.TreeList tl_itemcontrato { get; set; }
		DevExpress.XtraEditors.SimpleButton btn_aplicar { get; set; }

		#endregion

		#region Propriedades
		int qtdItensContratosSuspensos { get; set; }
		int qtdItensContratos { get; set; }
		/// <summary>
		/// True for suspension and false for reactivation. The constructor sets it first because
		/// CreateTreeList and FillTreelist read it.
		/// </summary>
		bool isSuspensao { get; set; }
		Guid contrato { get; set; }
		#endregion

		#region Controllers e DataSources

		YodaController<ItemContratoEntity> ItemContratoController { get; set; }
		YodaController<OcorrenciaContratoEntity> OcorrenciaController { get; set; }

		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Order matters here. The button and the tree list must exist before GetLayout places
		/// them, and the mode must be set before CreateTreeList builds the columns and loads the
		/// rows.
		/// </summary>
		public SuspensaoReativacaoCobranca(Guid a_contrato, bool a_isSuspensao = true)
		{
			isSuspensao = a_isSuspensao;
			contrato = a_contrato;

			StartPosition = FormStartPosition.CenterScreen;
			LayoutViewEdit = new TableLayoutControlDesigner();
			btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar", OnAplicarClick);
			CreateTreeList();
			GetLayout();
			InitializeComponent();
			// The caption set here replaces the one assigned in InitializeComponent, which runs
			// just before.
			if (isSuspensao)
			{
				Text = "Suspensão de Cobrança";
			}
			else
			{
				Text = "Reativação de Cobrança";
			}
			Controls.Add(LayoutViewEdit.Layout);
		}

		/// <summary>
		/// Columns are created in the same order as the values FillTreelist adds to each node,
		/// because node values are positional: checkbox, item code, new date, last processing date
		/// and, for reactivation, suspension date.
		/// </summary>
		private void CreateTreeList()
		{
			tl_itemcontrato = LayoutControlComponentDesigner
				.TreeList()
				.Create();
			LayoutControlComponentDesigner
				.TreeList()
				.CreateColumnTree(tl_itemcontrato, " ", columnSelecionado);
			LayoutControlComponentDesigner
				.TreeList()
				.CreateColumnTree(tl_itemcontrato, "Item Contrato", columnItemContrato);
			LayoutControlComponentDesigner
				.TreeList()
				.CreateColumnTree(tl_itemcontrato,
					isSuspensao ? "Data Suspensão" : "Data Reativação",
					columnData);
			LayoutControlComponentDesigner
				.TreeList()
				.CreateColumnTree(tl_itemcontrato, "Data Último Proces.", columnUltimaDataProcessamento);

			// The checkbox and the new-date column are the ones opened for edit and focus.
			// Validation and AplicaSuspensao later read back exactly these two values.
			var selecionado = tl_itemcontrato.Columns.Where(x => x.FieldName == columnSelecionado).First();
			selecionado.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
			selecionado.OptionsColumn.AllowEdit = true;
			selecionado.OptionsColumn.AllowFocus = true;
			selecionado.OptionsColumn.AllowSize = true;


			var itemContrato = tl_itemcontrato.Columns.Where(x => x.FieldName == columnItemContrato).First();
			itemContrato.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
			itemContrato.OptionsColumn.AllowSize = true;

			// The date editor's change handler runs ValidacaoData against the focused row.
			var data = tl_itemcontrato.Columns.Where(x => x.FieldName == columnData).First();
			data.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("");
			data.OptionsColumn.AllowEdit = true;
			data.OptionsColumn.AllowFocus = true;
			data.OptionsColumn.AllowSize = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemDateEdit)(data.ColumnEdit)).EditValueChanged += ValidacaoData;

			var ultimaData = tl_itemcontrato.Columns.Where(x => x.FieldName == columnUltimaDataProcessamento).First();
			ultimaData.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("");
			ultimaData.OptionsColumn.AllowSize = true;

			if (!isSuspensao)
			{
				LayoutControlComponentDesigner
				.TreeList()
				.CreateColumnTree(tl_itemcontrato, "Data Susp.", columnUltimaDataSuspensao);
				var ultimaDataSuspensao = tl_itemcontrato.Columns.Where(x => x.FieldName == columnUltimaDataSuspensao).First();
				ultimaDataSuspensao.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("");
				ultimaDataSuspensao.OptionsColumn.AllowSize = true;
			}

			// Rows are loaded only after every column exists. BestFitColumns runs afterwards so
			// the widths fit the loaded values, and the checkbox column is then pinned with
			// FixedWidth.
			FillTreelist();
			tl_itemcontrato.BestFitColumns();
			var selecionadoFinal = tl_itemcontrato.Columns.Where(x => x.FieldName == columnSelecionado).First();
			selecionadoFinal.OptionsColumn.FixedWidth = true;

		}
		/// <summary>
		/// Runs when a row's new date changes and compares it with the focused row's last
		/// processing date. An earlier date is cleared to DBNull with an alert. In reactivation
		/// mode the date must also be strictly after the row's suspension date, so an equal date is
		/// cleared too. An empty value is not checked.
		/// </summary>
		private void ValidacaoData(object sender, EventArgs e)
		{
			var v_data = ((DevExpress.XtraEditors.DateEdit)sender).EditValue;
			var ultimaDataProcessamento = (DateTime)tl_itemcontrato.FocusedNode.GetValue(columnUltimaDataProcessamento);
			var novaDataProcessamento = new DateTime(ultimaDataProcessamento.AddMonths(1).Year, ultimaDataProcessamento.AddMonths(1).Month, 1);
			if (v_data != null && v_data != DBNull.Value)
			{
				if ((DateTime)v_data < ultimaDataProcessamento)
				{
					GUI.AlertMessage("A data não pode ser inferior a última data de processamento");
					tl_itemcontrato.FocusedNode.SetValue(columnData, DBNull.Value);
				}
				else if (!isSuspensao)
				{
					var dataSuspensao = tl_itemcontrato.FocusedNode.GetValue(columnUltimaDataSuspensao);
					if (dataSuspensao != null && dataSuspensao != DBNull.Value && (DateTime)v_data <= (DateTime)dataSuspensao)
					{
						GUI.AlertMessage("A data de retorno de suspensão não pode ser inferior ou igual à suspensão");
						tl_itemcontrato.FocusedNode.SetValue(columnData, DBNull.Value);
					}
				}
			}
		}

		/// <summary>
		/// Suspension mode lists the contract's non-cancelled items with tiposuspensao 0 and no
		/// datasuspensao. Reactivation mode lists those where either of these is set.
		/// </summary>
		private void FillTreelist()
		{
			this.ItemContratoController = new YodaController<ItemContratoEntity>();
			List<ItemContratoEntity> lItemContratos;
			if (isSuspensao)
			{
				lItemContratos = this.ItemContratoController
				.GetRepository()
				.RetriveAll(x => x.contrato == contrato && !x.cancelado && x.tiposuspensao == 0 && x.datasuspensao == null, null);
			}
			else
			{
				lItemContratos = this.ItemContratoController
				.GetRepository()
				.RetriveAll(x => x.contrato == contrato && !x.cancelado && (x.tiposuspensao != 0 || x.datasuspensao != null), null);

				// For each candidate, the latest SUSPENSAOLOCACAO or REATIVACAOLOCACAO discount
				// occurrence by date decides the outcome. If that occurrence is a reactivation,
				// the loaded entity is flagged cancelado so the loop below leaves it out. Items
				// with no such occurrence stay in the list.
				lItemContratos.ForEach(r =>
				{
					var lOcorrencias = new OcorrenciaContratoController()
						.RetriveAll(x =>
									x.itemcontrato == r.itemcontrato
									&& (x.observacao == "SUSPENSAOLOCACAO" || x.observacao == "REATIVACAOLOCACAO")
									&& x.tipo == TipoOcorrenciaContrato.Desconto, null)
						;
					var lUltimo = lOcorrencias.OrderByDescending(y => y.data).FirstOrDefault();
					if (lUltimo != null && lUltimo.observacao == "REATIVACAOLOCACAO")
					{
						r.cancelado = true;
					}
				});
			}
			
			foreach (var lItemContrato in lItemContratos)
			{
				if(lItemContrato.cancelado)
				{
					continue;
				}
				else
				{
					// Rows start checked with an empty new date. Validation therefore blocks
					// Aplicar until each checked row gets a date or is unchecked.
					tl_itemcontrato.Nodes.Add(new object[]
					{
					true,
					lItemContrato.codigo,
					null,
					lItemContrato.ultimadataprocessamento,
					lItemContrato.datasuspensao
					});
					// The entity is kept in Tag for AplicaSuspensao and ValidacaoAplicacao.
					tl_itemcontrato.Nodes[tl_itemcontrato.Nodes.Count - 1].Tag = lItemContrato;
				}
			}
		}

		/// <summary>
		/// PostEditor commits a date or checkbox that is still being edited, so validation and
		/// application read the value the user sees. The form closes after application even when an
		/// API call reported an error.
		/// </summary>
		private void OnAplicarClick(object sender, EventArgs e)
		{
			this.tl_itemcontrato.PostEditor();
			if (!ValidacaoAplicacao())
				return;
			AplicaSuspensao();
			Close();

		}

		private void AplicaSuspensao()
		{
			// Both lookup helpers use this controller, so they can only be called after it is
			// created here.
			OcorrenciaController = new YodaController<OcorrenciaContratoEntity>();
			foreach (var lNode in tl_itemcontrato.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)))
			{
				var ItemContrato = (ItemContratoEntity)lNode.Tag;
				var ndias = 0;
				var data = (DateTime)lNode.GetValue(columnData);
				var dataCorte = data.AddMonths(1);
				dataCorte = new DateTime(dataCorte.Year, dataCorte.Month, 1);
				// Take a date on the 10th of a 31-day month. The cut is the 1st of the next month,
				// 22 days later, so ndias is 21 and the suspension discount is valor times 21. The
				// int cast drops any fractional day.
				ndias = (int)(dataCorte - data).TotalDays - 1;
				if (isSuspensao)
				{

					OcorrenciaContratoNovoAPI modelo = new OcorrenciaContratoNovoAPI
					{
						data = data,
						itemcontrato = ItemContrato.itemcontrato.ToString(),
						ndias = ndias,
						observacao = "SUSPENSAOLOCACAO",
						ocorrenciacontrato = Guid.NewGuid().ToString(),
						tipo = TipoOcorrenciaContrato.Desconto,
						valor = ItemContrato.valor * ndias
					};
					using (var lApiController = new APIController())
					{
						var lResult = lApiController.ExecuteAPI(modelo);
						if (lResult.HasError())
						{
							GUI.ErrorMessage(lResult.Mensagem);
						}
					}
				}
				else
				{
					// Reactivation acts only on items with a stored datasuspensao. Other items are
					// passed over without a message.
					if (ItemContrato.datasuspensao.HasValue)
					{
						// The most recent SUSPENSAOLOCACAO discount occurrence for this item in the
						// same month and year as the reactivation date counts as the suspension to
						// adjust.
						var lOcorrenciaSuspensao = ExistsSuspensaoNoPeriodo(ItemContrato, data);
						if (lOcorrenciaSuspensao == null)
						{
							// Matched by the exact datasuspensao value stored on the item. If no
							// occurrence has that date this returns null, and the item is skipped.
							lOcorrenciaSuspensao = RetornaSuspensaoDeReferencia(ItemContrato, ItemContrato.datasuspensao.Value);
							if (lOcorrenciaSuspensao == null)
							{
								GUI.ErrorMessage("Suspensão de referência não encontrada para o item " + ItemContrato.codigo);
								continue;
							}
							// The new reactivation occurrence is linked to the reference
							// suspension through ocorrenciacontratoorigem. It counts the days from
							// the 1st of the reactivation month, so a date on the 10th gives ndias
							// 9.
							var dataInicioPeriodo = new DateTime(data.Year, data.Month, 1);
							ndias = (int)(data - dataInicioPeriodo).TotalDays;
							OcorrenciaContratoNovoAPI modelo = new OcorrenciaContratoNovoAPI
							{
								data = data,
								itemcontrato = ItemContrato.itemcontrato.ToString(),
								ndias = ndias,
								observacao = "REATIVACAOLOCACAO",
								ocorrenciacontrato = Guid.NewGuid().ToString(),
								tipo = TipoOcorrenciaContrato.Desconto,
								valor = ItemContrato.valor * ndias,
								ocorrenciacontratoorigem = lOcorrenciaSuspensao.ocorrenciacontrato.ToString()
							};
							using (var lApiController = new APIController())
							{
								var lResult = lApiController.ExecuteAPI(modelo);
								if (lResult.HasError())
								{
									GUI.ErrorMessage(lResult.Mensagem);
								}
							}
						}
						else
						{
							// An already processed suspension stops the whole method. Later
							// checked rows are not applied, while earlier ones have already been
							// sent, and the form still closes.
							if (lOcorrenciaSuspensao.processamentocontrato != null)
							{
								GUI.AlertMessage("Não é possível reativar uma suspensão processada.");
								return;
							}
							// Otherwise the same-month suspension is shortened. Suspended on the
							// 5th and reactivated on the 12th gives 7 days minus 1, so ndias is 6
							// and the amount is valor times 6.
							ndias = (int)(data - lOcorrenciaSuspensao.data).TotalDays - 1;
							OcorrenciaContratoAlterarAPI modelo = lOcorrenciaSuspensao.ParserToAplicacaoSuspensaoReativacaoAlterarAPI();
							modelo.ndias = ndias;
							modelo.valor = ItemContrato.valor * ndias;
							using (var lApiController = new APIController())
							{
								var lResult = lApiController.ExecuteAPI(modelo);
								if (lResult.HasError())
								{
									GUI.ErrorMessage(lResult.Mensagem);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Filters by item, by the mes and ano of the given date, by SUSPENSAOLOCACAO and by
		/// discount type. It then takes the latest by data, or null when none match.
		/// </summary>
		private OcorrenciaContratoEntity ExistsSuspensaoNoPeriodo(ItemContratoEntity a_itemcontrato, DateTime a_data)
		{
			var mes = a_data.Month;
			var ano = a_data.Year;
			return OcorrenciaController
				.RetriveAll(x =>
					x.itemcontrato == a_itemcontrato.itemcontrato
					&& x.mes == mes
					&& x.ano == ano
					&& x.observacao == "SUSPENSAOLOCACAO"
					&& x.tipo == TipoOcorrenciaContrato.Desconto
				, null)
				.OrderByDescending(x => x.data)
				.FirstOrDefault();
		}

		/// <summary>
		/// Unlike the month lookup, this needs an occurrence whose data equals a_data exactly.
		/// </summary>
		private OcorrenciaContratoEntity RetornaSuspensaoDeReferencia(ItemContratoEntity a_itemcontrato, DateTime a_data)
		{
			var mes = a_data.Month;
			var ano = a_data.Year;
			return OcorrenciaController
				.RetriveAll(x =>
					x.itemcontrato == a_itemcontrato.itemcontrato
					&& x.observacao == "SUSPENSAOLOCACAO"
					&& x.data == a_data
					&& x.tipo == TipoOcorrenciaContrato.Desconto
				, x => x.data, true)
				.FirstOrDefault();
		}

		/// <summary>
		/// Checks run in this order: at least one checked row, no checked row without a date, no
		/// date before the last processing date and, for reactivation, no date before the stored
		/// suspension date. The first failure shows a message and returns false.
		/// </summary>
		private bool ValidacaoAplicacao()
		{
			int selecionados = tl_itemcontrato.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)).Count();
			if (selecionados == 0)
			{
				GUI.ErrorMessage("Nenhum item selecionado!");
				return false;
			}

			var selecionadosSemData = tl_itemcontrato.Nodes.Where(x => (bool)x.GetValue(columnSelecionado) && (x.GetValue(columnData) == null || x.GetValue(columnData) == DBNull.Value)).Count();
			if (selecionadosSemData > 0)
			{
				GUI.ErrorMessage("Existem itens selecionados sem data!");
				return false;
			}

			foreach (var lNode in tl_itemcontrato.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)))
			{
				if ((DateTime)lNode.GetValue(columnData) < (DateTime)lNode.GetValue(columnUltimaDataProcessamento))
				{
					GUI.AlertMessage("A data não pode ser inferior a última data de processamento");
					return false;
				}
			}

			if (!isSuspensao)
			{
				foreach (var lNode in tl_itemcontrato.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)))
				{
					var data = (DateTime)lNode.GetValue(columnData);
					// datasuspensao is nullable, so a null suspension date makes this comparison
					// false and the row passes. An equal date also passes this check.
					if (data < ((ItemContratoEntity)lNode.Tag).datasuspensao)
					{
						GUI.AlertMessage("A data de reativação não pode ser inferior a data de suspensão");
						return false;
					}
				}
			}
			return true;
		}

		private void OnRevogarClick(object sender, EventArgs e)
		{

		}
		#region Layout

		/// <summary>
		/// Builds a three-row layout with the Aplicar button in the first row and the tree list in
		/// the next. The constructor adds the returned designer's Layout to Controls.
		/// </summary>
		public TableLayoutControlDesigner GetLayout()
		{
			LayoutViewEdit.AddRows(3);
			LayoutViewEdit.GetRow()
					.NewItem(btn_aplicar, 1, 3, 1)
				.BackToRow()
			.BackToLayoutControl()
			.GetRow()
				.NewItem(tl_itemcontrato, 1)
			.BackToRow()
			.BackToLayoutControl()
			.Build();

			return LayoutViewEdit;
		}

		private void ParserTo()
		{
		}
		#endregion

		/// <summary>
		/// Disposes the designer container only when managed resources are being released, then the
		/// base form.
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
		/// Sets the form's base client size, margin and font-based scaling.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(908, 401);
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Name = "SuspensaoReativacaoCobranca";
			this.ShowIcon = false;
			this.Text = "7yus´w";
			this.ResumeLayout(false);
		}
	}
}
