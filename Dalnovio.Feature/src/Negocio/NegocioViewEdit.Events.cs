/*
 * Wires and unwires the UI event handlers of the deal edit view, and implements the handlers for
 * field changes and popup menu actions. RegisterAndUnregisterEvents calls the base first, then
 * hands one lambda to SetRegisterEvent and another to SetUnregisterEvent, which detaches most of
 * what the first attaches. The change handlers write derived values into the entity returned by
 * GetCurrent and push them to the matching controls through UpdateUI. The popup menu is rebuilt on
 * each call, with its items chosen by whether the deal is a transfer request and whether its state
 * counts as closed. Most menu actions first validate the proposal, then open a stored file, render
 * a document or send the edited addresses to the controller.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Feature.Financeiro;
using DevExpress.XtraBars;
using Dalnovio.API;
using System.IO;
using System.Diagnostics;
using Dalnovio.Common.Resource;


namespace Dalnovio.Feature.Negocio
{
	public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
	{
		public override void RegisterAndUnregisterEvents()
		{
			// The base registration runs first, so the handlers below are added on top of whatever
			// the base view wires.
			base.RegisterAndUnregisterEvents();
			SetRegisterEvent(() =>
			{
				
				// Each control is checked for null before attaching, so the view still loads when
				// a layout leaves a control out.
				if (AreaNegocioLookup != null)
				{
					// Three handlers sit on the same lookup, and each runs whenever the business
					// area changes.
					AreaNegocioLookup.RegisterEventOnChanged(this.EventAreaNegocio_SugereTabelaPreco_OnChanged);
					AreaNegocioLookup.RegisterEventOnChanged(EventAreaNegocio_SugereAntecipaParcela_OnChanged);
					AreaNegocioLookup.RegisterEventOnChanged(EventAreaNegocio_SugereFormaPagamento_OnChanged);
				}

				if (PessoaFisicaLookup != null)
					PessoaFisicaLookup.RegisterEventOnChanged(this.EventPessoaFisica_Sugere_OnChanged);

				
				if (TabelaPrecoDeEntregaLookup != null)
					TabelaPrecoDeEntregaLookup.RegisterEventOnChanged(this.EventTabelaDePreco_OnChanged);

				if (EnderecoEntregaViewLayout.te_cep != null)
				EnderecoEntregaViewLayout.te_cep.Properties.EditValueChanged += Cep_OnChange;

				if (ce_valordeentrega != null)
					ce_valordeentrega.LostFocus += OnLostFocusValorEntrega;

				if (se_prazo_locacao != null)
					se_prazo_locacao.EditValueChanged += OnPrazoLocacaoChanged;

				if (de_conclusao != null)
					de_conclusao.EditValueChanged += OnInicioContratoChanged;

				// On close, a draft deal is reloaded from storage. The delete prompt only appears
				// if the stored copy is still a draft, so a save that cleared the flag keeps the
				// record.
				this.LayoutView.MainForm.FormClosed += (sender, e) => {
					if (!GetCurrent().rascunho) return;
					
					NegocioEntity neg = new NegocioController().RetriveByID(GetCurrent());
					if (neg.rascunho)
                    {
						if( QuestionMessage("Deseja sair sem salvar?"))
						new NegocioController().Delete(neg);
					}
				};
			});

			SetUnregisterEvent(() =>
			{
				AreaNegocioLookup.ClearEvents();
				ClienteLookup.ClearEvents();
				PessoaFisicaLookup.ClearEvents();
				TabelaPrecoDeEntregaLookup.ClearEvents();
				if (EnderecoEntregaViewLayout.te_cep != null)
				EnderecoEntregaViewLayout.te_cep.Properties.EditValueChanged -= Cep_OnChange;

				if (ce_valordeentrega != null)
					ce_valordeentrega.LostFocus -= OnLostFocusValorEntrega;

				if (se_prazo_locacao != null)
					se_prazo_locacao.EditValueChanged -= OnPrazoLocacaoChanged;

				if (de_conclusao != null)
					de_conclusao.EditValueChanged -= OnInicioContratoChanged;
			});
		}
		/// <summary>
		/// Copies the area's payment form into both the raw code field and the related entity,
		/// which is fetched by that code, so the lookup can bind to the entity.
		/// </summary>
		void EventAreaNegocio_SugereFormaPagamento_OnChanged(AreaNegocioEntity a_entity)
		{
			NegocioEntity Negocio = GetCurrent();
			Negocio.formapagamentoprimeiralocacao = a_entity.formapagamentoservicosnaorecorrentes;
			Negocio.FormaPagamentoPrimeiraLocacao = new YodaRepository<FormaPagamentoEntity>().RetriveOne(x => x.formapagamento == a_entity.formapagamentoservicosnaorecorrentes);

			// The lookup is refreshed and re-parsed from the entity first. The second UpdateUI
			// then repaints the editor with the new value.
			le_formapagamentoprimeiralocacao.UpdateUI(() => {
				FormaPagamentoLookup.Refresh();
				FormaPagamentoLookup.ParserFrom(Negocio, "FormaPagamentoPrimeiraLocacao");
			});
			
			le_formapagamentoprimeiralocacao.UpdateUI(() => {
				le_formapagamentoprimeiralocacao.Refresh();
			});
		}
		private void OnLostFocusValorEntrega(object sender, EventArgs e)
		{
			AtualizaTotalizadorDePedido(GetCurrent());
		}
		private void OnPrazoLocacaoChanged(object sender, EventArgs e)
		{
			// Only reacts while the editor has focus. Value changes made by code, such as loading
			// the record, therefore do not overwrite the stored minimum return date.
			if(!se_prazo_locacao.ContainsFocus)
				return;

			AtualizaPrazoMinimoDevolucaoPorPrazoLocacao();
        }

		private void OnInicioContratoChanged(object sender, EventArgs e)
		{
			if (!de_conclusao.ContainsFocus)
				return;

			AtualizaPrazoMinimoDevolucaoPorPrazoLocacao();
		}

		/// <summary>
		/// Minimum return date is the start date plus the term in months. For example, a start on
		/// day 15 with a term of 12 gives day 15 of the same month one year later. AddMonths clamps
		/// to month end, so a start on day 31 plus one month lands on the last day of a shorter
		/// month.
		/// </summary>
		private void AtualizaPrazoMinimoDevolucaoPorPrazoLocacao()
		{
			if (de_conclusao == null || se_prazo_locacao == null || de_prazo_minimo_devolucao == null)
				return;

			// Leaves the stored date untouched when either input is empty.
			if (de_conclusao.EditValue == null || se_prazo_locacao.EditValue == null)
				return;

			// Date drops the time part, so the result is a whole day.
			DateTime dataInicioLocacao = Convert.ToDateTime(de_conclusao.EditValue).Date;
			int prazoEmMeses = Convert.ToInt32(se_prazo_locacao.EditValue);
			DateTime dataPrazoMinimo = dataInicioLocacao.AddMonths(prazoEmMeses);

            GetCurrent().prazo_minimo_devolucao = dataPrazoMinimo;

			de_prazo_minimo_devolucao.UpdateUI(() => {
				de_prazo_minimo_devolucao.EditValue = dataPrazoMinimo;
			});
		}



		private void CarregaMenuPopUp( NegocioEntity a_entity, AreaNegocioEstadoEntity AreaNegocioEstado)
		{
			// Every existing link is removed first, so repeated calls do not pile up duplicate
			// items.
			while (LayoutView.pm_action.ItemLinks.Count() > 0)
				LayoutView.pm_action.ItemLinks.RemoveAt(0);
			
			// Transfer requests get only a hint and no actions.
			if (NegocioSrv.PedidoDeTransferencia(a_entity))
				SetItemMenuHint("Pedido de transferência de equipamento");
			else
            {
				AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_proposta", "Imprimir proposta", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), VisualizarProposta));
				// Closed deals offer contract, cover sheet and contract email. Open deals offer
				// the proposal email instead.
				if (PedidoFechado(a_entity.AreaNegocioEstado))
                {
					AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_contrato", "Imprimir contrato", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), VisualizarContrato));
					AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_folha_rosto", "Imprimir folha de rosto", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), VisualizarFolhaRosto));
					AddItemMenu(YodaUtilPopupMenu.NewItem("bt_envia_contrato", "Enviar email de contrato", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), EnviarContratoEmail));
				}
				else
					AddItemMenu(YodaUtilPopupMenu.NewItem("bt_envia_proposta", "Enviar email de Proposta", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), EnviarPropostaEmail));
				AddItemMenu(YodaUtilPopupMenu.NewItem("bt_atualizar_endereco", "Atualizar Endereço", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), AtualizarEndereco));
			}
		}

		private void AtualizarEndereco(object sender, ItemClickEventArgs e)
		{
			// Copies the address fields from the screen into the entity before asking, so the
			// controller receives edits that are not yet bound.
			SincronizarEnderecoEditadoAntesDeAtualizar();

			if (!QuestionMessage("A alteração de endereço será aplicada somente no pedido. Se houver OS em aberto vinculada a esse pedido, a alteração será bloqueada. Deseja continuar?"))
				return;
			
			var result = Controller.AtualizarEndereco(GetCurrent());
			result.ShowMessageIfHasError();
			// The info message is shown only when the result code is "OK".
			if (result.Codigo == "OK") {
				InfoMessage(result.Mensagem);
			}
		}

		private void SincronizarEnderecoEditadoAntesDeAtualizar()
		{
			NegocioEntity entity = GetCurrent();
			if (entity == null || entity.Proposta == null)
				return;

			// Missing address objects are created empty so the screen values have somewhere to go.
			if (entity.Proposta.EnderecoEntrega == null)
				entity.Proposta.EnderecoEntrega = new EnderecoEntity();
			if (entity.Proposta.EnderecoCobranca == null)
				entity.Proposta.EnderecoCobranca = new EnderecoEntity();

			SincronizarEnderecoDaTela(EnderecoEntregaViewLayout, entity.Proposta.EnderecoEntrega);
			SincronizarEnderecoDaTela(EnderecoCobrancaViewLayout, entity.Proposta.EnderecoCobranca);
		}

		private void SincronizarEnderecoDaTela(EnderecoViewEdit origem, EnderecoEntity destino)
		{
			destino.tipologradouro = ConverterParaTexto(origem.le_tipo_logradouro.EditValue);
			destino.logradouro = ConverterParaTexto(origem.te_logradouro.Text);
			destino.numero = ConverterParaTexto(origem.te_numero.Text);
			destino.complemento = ConverterParaTexto(origem.te_complemento.Text);
			destino.bairro = ConverterParaTexto(origem.te_bairro.Text);
			destino.cep = ConverterParaTexto(origem.te_cep.Text);
			destino.ibge = ConverterParaTexto(origem.le_municipio.EditValue);
			destino.cidade = ConverterParaTexto(origem.te_cidade.Text);
			destino.uf = ConverterParaTexto(origem.cb_uf.Text);
			destino.pais = ConverterParaTexto(origem.le_pais.EditValue);
			destino.referencia = ConverterParaTexto(origem.te_referencia.Text);
		}

		/// <summary>
		/// Null, DBNull and whitespace-only input become null, and any other value is trimmed. For
		/// example, "  Rua A " gives "Rua A" and "   " gives null.
		/// </summary>
		private static string ConverterParaTexto(object valor)
		{
			if (valor == null || valor == DBNull.Value)
				return null;

			string texto = valor.ToString();
			return String.IsNullOrWhiteSpace(texto) ? null : texto.Trim();
		}


		private void VisualizarProposta(object sender, ItemClickEventArgs e)
		{
			if (ValidarPreenchimentoProposta())
			{
                // A stored proposal file takes precedence. Without one, the proposal is rendered
                // through the Ficha module.
                if (GetCurrent().ArquivoProposta != null)
				{
					ArquivoPropostaEntity arquivo = GetCurrent().ArquivoProposta;
					// GetFileName strips any directory from the stored name, so the file is
					// written into the temp folder. An existing file with that name is
					// overwritten.
					string file_name = Path.Combine(Path.GetTempPath(), Path.GetFileName(arquivo.nome_arquivo));
					File.WriteAllBytes(file_name, arquivo.dados);
					ProcessStartInfo info = new ProcessStartInfo(file_name);
					// Verbs come from the file type's registered association. Without an "Open"
					// verb, an error is shown and no process starts.
					if (info.Verbs.Contains("Open"))
						info.Verb = "Open";
					else
					{
						ErrorMessage("O sistema operacional não tem associação para imprimir ou abrir o tipo do arquivo.");
						return;
					}
					Process comando = new Process();
					comando.StartInfo = info;
					comando.Start();
				}
				else
					VisualizarContratoProposta(ModulosIntegracao.Ficha);
			}
		}
		private void VisualizarContrato(object sender, ItemClickEventArgs e)
		{
            if (ValidarPreenchimentoProposta())
            {
                VisualizarContratoProposta(ModulosIntegracao.Contrato);
            }
		}

		private void VisualizarFolhaRosto(object sender, ItemClickEventArgs e)
		{
            if (ValidarPreenchimentoProposta())
            {
                // A layout that is null or 0 counts as not configured.
                if (GetCurrent().AreaNegocio == null || GetCurrent().AreaNegocio.layout_impressao_folha_rosto == null || GetCurrent().AreaNegocio.layout_impressao_folha_rosto == 0)
				{
					AlertMessage("Layout não definido para Folha de Rosto no Tipo de Negócio.");
					return;
				}
                // The controller is disposed as soon as the cover sheet has been rendered.
                using (var command = new AreaNegocioController())
                    command.VisualizarPropostaCRM(ModulosIntegracao.FolhaRosto, GetCurrent().Proposta.propostaopcao, GetCurrent().AreaNegocio.layout_impressao_folha_rosto);
			}
		}
	}
}
