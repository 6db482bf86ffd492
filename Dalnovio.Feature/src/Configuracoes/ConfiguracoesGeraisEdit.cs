/*
 * Runs a modal form that edits general settings stored as ConfiguracaoEntity rows for the
 * Aplicacoes.dalvanixLocacoes application, keyed by LocacoesConfig values. The constructor creates
 * and lays out the editors. It then loads rows for the session's business group ahead of global
 * rows and puts each matching or newly created entity in its editor's Tag. getMetaConfigs is the
 * single control-to-key table that both loading and Save walk. Save validates the numeric limits
 * and existing asset serial lengths, copies every editor into its entity, persists each key, and
 * may then clear the serial prefixes of all establishments.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Configuracoes
{
    /// <summary>
    /// Construction does all the loading, so the database session and configuration tables must be
    /// reachable before new is called. Show then runs the form modally, and Save closes it after a
    /// successful write.
    /// </summary>
    public class ConfiguracoesGeraisEdit
    {
        private TableLayoutControlDesigner LayoutView = new TableLayoutControlDesigner(32, true);

        /// <summary>
        /// Public so callers can reach MainForm; BuildLayout and Show both configure this same form
        /// instance.
        /// </summary>
        public YodaLayoutView View = new YodaLayoutView();
        /// <summary>
        /// Holds the loaded rows, with business-group rows ahead of global ones, plus any rows
        /// created for keys that had none. Every editor's Tag points at one entry here, and Save
        /// writes through those entries.
        /// </summary>
        private List<ConfiguracaoEntity> Configuracoes;

        private SimpleButton sb_save;
        private CheckEdit ce_CriticaResponsavelFinanceiroComTipoNegocio;
        private CheckEdit ce_UtilizaPaciente;
        private CheckEdit ce_UtilizaPrefixoNumeroSerie;
        private CheckEdit ce_UtilizaTabelaDePrecoPorProduto;
        private SpinEdit se_QuantidadeMaximaDeCaracteres;

        /// <summary>
        /// Range for the serial-number length editor. The minimum also becomes the stored text when
        /// a spin editor's text does not parse as an integer.
        /// </summary>
        int c_tamanho_minimo = 6;
        int c_tamanho_maximo = 30;

        private LabelControl lb_quantidademaximadecaracteres;
        private LabelControl lb_tempolimiteatualizacaoexpedicao;
        private SpinEdit se_TempoLimiteAtualizacaoExpedicao;

        /// <summary>
        /// Bounds in seconds for the panel refresh interval; the upper bound is left open at
        /// int.MaxValue.
        /// </summary>
        int c_tempoLimite_minimo = 20;
        int c_tempoLimite_maximo = int.MaxValue;
        private CheckEdit ce_UtilizaImpressaoAF;
        private CheckEdit ce_UtilizaEstabelecimentoSolicitante;
        private CheckEdit ce_UtilizaGeracaoPreFatura;
        private CheckEdit ce_BloquearNovosPedidosParaInadimplentes;
        private CheckEdit ce_BloquearViagemSemVeiculo;
        private CheckEdit ce_MostrarDetalhesPainelExpedicao;
        private CheckEdit ce_GeraDocumentoCobranca;
        private CheckEdit ce_AutoSelecionarUsuarioNoEmbarque;
        private CheckEdit ce_BloquearAlteracaoEstabelecimentosTriagem;
        private CheckEdit ce_NaoSugerirEstoqueDestinoPadraoTriagem;
        private CheckEdit ce_UtilizarEquipamentosDoEstabelecimentoSolicitante;
        private CheckEdit ce_MostrarMontagemPainelExpedicao;
        private CheckEdit ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao;
        private CheckEdit ce_ConcluirOSAoReceberEquipamentoRecepcao;
        private CheckEdit ce_AlterarTipoValorParaVariavelAposPrazoDeDevolucao;
        private CheckEdit ce_ConferenciaAutomatizadaDeInconsistencia;
        private CheckEdit ce_FaturarFreteComRPS;
        private CheckEdit ce_UtilizaVendedor;
        private CheckEdit ce_GeraCTE;
        private CheckEdit ce_PrazoMinimoDevolucaoObrigatorio;
        private CheckEdit ce_PrazoDeLocacaoObrigatorio;
        private CheckEdit ce_VincularEquipamentoContratoNaSeparacao;
        private CheckEdit ce_UtilizaNomeObra;
        private CheckEdit ce_habilitar_ibscbs;
        private CheckEdit ce_PedidoEmailObrigatorio;

        /// <summary>
        /// Creates every editor and wires the four change handlers that keep dependent boxes
        /// consistent. Must run before BuildLayout, which places these instances, and before
        /// ParseFrom, which assigns their values and Tags.
        /// </summary>
        private void CreateComponent()
        {
            ce_CriticaResponsavelFinanceiroComTipoNegocio = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_UtilizaPaciente = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_UtilizaPrefixoNumeroSerie = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_UtilizaTabelaDePrecoPorProduto = LayoutControlComponentDesigner.CheckEdit().Create();
            se_QuantidadeMaximaDeCaracteres = LayoutControlComponentDesigner.SpinEdit().Create();
            // MinValue and MaxValue clamp spinning, but Validacao still checks 6 to 30 explicitly
            // before anything is saved.
            se_QuantidadeMaximaDeCaracteres.Properties.MinValue = c_tamanho_minimo;
            se_QuantidadeMaximaDeCaracteres.Properties.MaxValue = c_tamanho_maximo;
            LayoutControlComponentDesigner.SpinEdit().SetAsInteger(se_QuantidadeMaximaDeCaracteres);

            // Two characters are enough for the largest allowed value, 30.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(se_QuantidadeMaximaDeCaracteres, 2);
            lb_quantidademaximadecaracteres = LayoutControlComponentDesigner.LabelControl().Create_v2();
            lb_quantidademaximadecaracteres.Text = "Quantidade máxima de caracteres do número de série";

            se_TempoLimiteAtualizacaoExpedicao = LayoutControlComponentDesigner.SpinEdit().Create();
            se_TempoLimiteAtualizacaoExpedicao.Properties.MinValue = c_tempoLimite_minimo;
            se_TempoLimiteAtualizacaoExpedicao.Properties.MaxValue = c_tempoLimite_maximo;
            LayoutControlComponentDesigner.SpinEdit().SetAsInteger(se_TempoLimiteAtualizacaoExpedicao);

            // Nine digits cap typed input at 999,999,999 seconds, which is below the int.MaxValue
            // bound set above.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(se_TempoLimiteAtualizacaoExpedicao, 9);
            lb_tempolimiteatualizacaoexpedicao = LayoutControlComponentDesigner.LabelControl().Create_v2();
            lb_tempolimiteatualizacaoexpedicao.Text = "Tempo para atualizar painéis Expedição/Triagem (em segundos)";

            ce_UtilizaImpressaoAF = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_UtilizaEstabelecimentoSolicitante = LayoutControlComponentDesigner.CheckEdit().Create();
            // Toggling this box enables or disables the box for using the requesting
            // establishment's equipment.
            ce_UtilizaEstabelecimentoSolicitante.Properties.EditValueChanged += OnChangeUtilizaEstabSolict;

            ce_UtilizaGeracaoPreFatura = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_BloquearNovosPedidosParaInadimplentes = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_BloquearViagemSemVeiculo = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_MostrarDetalhesPainelExpedicao = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_GeraDocumentoCobranca = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_AutoSelecionarUsuarioNoEmbarque = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_BloquearAlteracaoEstabelecimentosTriagem = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_NaoSugerirEstoqueDestinoPadraoTriagem = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_UtilizarEquipamentosDoEstabelecimentoSolicitante = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_MostrarMontagemPainelExpedicao = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao = LayoutControlComponentDesigner.CheckEdit().Create();
            // These two handlers mirror each other, so after any change the two boxes hold
            // opposite values.
            ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao.Properties.EditValueChanged += OnChangeImpedirRecebimentoRecepcao;
            ce_ConcluirOSAoReceberEquipamentoRecepcao = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_ConcluirOSAoReceberEquipamentoRecepcao.Properties.EditValueChanged += OnChangeConcluirOSAoReceber;

            ce_AlterarTipoValorParaVariavelAposPrazoDeDevolucao = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_FaturarFreteComRPS = LayoutControlComponentDesigner.CheckEdit().Create();
            // Turning RPS freight billing on forces and locks the two billing-document options.
            ce_FaturarFreteComRPS.Properties.EditValueChanged += OnChangeFaturarFreteComRPS;

            ce_UtilizaVendedor = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_ConferenciaAutomatizadaDeInconsistencia = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_GeraCTE = LayoutControlComponentDesigner.CheckEdit().Create();
            
            ce_PrazoMinimoDevolucaoObrigatorio = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_PrazoDeLocacaoObrigatorio = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_VincularEquipamentoContratoNaSeparacao = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_UtilizaNomeObra = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_habilitar_ibscbs = LayoutControlComponentDesigner.CheckEdit().Create();
            ce_PedidoEmailObrigatorio = LayoutControlComponentDesigner.CheckEdit().Create();

            // Edits reach the entities and the database only through this click handler.
            sb_save = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "Salvar");
            sb_save.LookAndFeel.SetSkinStyle("Office 2007 Green");
            sb_save.LookAndFeel.SkinMaskColor = System.Drawing.Color.FromArgb(204, 255, 204);
            sb_save.Width = 100;
            sb_save.Click += Save;            
        }

        /// <summary>
        /// Example: checking Impedir sets Concluir to false. That fires
        /// OnChangeConcluirOSAoReceber, which sets Impedir to !false = true. Impedir already holds
        /// that value, so the chain stops there.
        /// </summary>
        private void OnChangeImpedirRecebimentoRecepcao(object sender, EventArgs e)
        {
            ce_ConcluirOSAoReceberEquipamentoRecepcao.Checked = !ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao.Checked;
        }

        private void OnChangeConcluirOSAoReceber(object sender, EventArgs e)
        {
            ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao.Checked = !ce_ConcluirOSAoReceberEquipamentoRecepcao.Checked;
        }

        /// <summary>
        /// Also called directly at the end of ParseFrom with null arguments, so it must not use
        /// sender or e. Unchecking the parent both disables and clears the child, so a child value
        /// of True cannot be saved while the parent is off.
        /// </summary>
        private void OnChangeUtilizaEstabSolict(object sender, EventArgs e)
        {
            ce_UtilizarEquipamentosDoEstabelecimentoSolicitante.Enabled = ce_UtilizaEstabelecimentoSolicitante.Checked;

            if (!ce_UtilizaEstabelecimentoSolicitante.Checked)
            {
                ce_UtilizarEquipamentosDoEstabelecimentoSolicitante.Checked = false;
            }
        }

        /// <summary>
        /// When RPS is checked, both billing options are unchecked and disabled. Unchecking RPS
        /// only re-enables them and does not restore their earlier values, so the user has to check
        /// them again.
        /// </summary>
        private void OnChangeFaturarFreteComRPS(object sender, EventArgs e)
        {
            ce_GeraDocumentoCobranca.Enabled = !ce_FaturarFreteComRPS.Checked;
            ce_UtilizaGeracaoPreFatura.Enabled = !ce_FaturarFreteComRPS.Checked;

            if (ce_FaturarFreteComRPS.Checked)
            {
                ce_GeraDocumentoCobranca.Checked = false;
                ce_UtilizaGeracaoPreFatura.Checked = false;
            }
        }

        /// <summary>
        /// Adds rows top to bottom in the order the chain lists them, with the save button first.
        /// Display order is independent of getMetaConfigs, which drives loading and saving.
        /// </summary>
        private void BuildLayout()
        {            

            LayoutView.GetRow().NewItem(sb_save, 11, 2, 1, true).BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_CriticaResponsavelFinanceiroComTipoNegocio, 1, 12, 1, true).SetItemText("Restringir responsável financeiro pelo Tipo de Negócio no pedido?").BackToRow()
                        .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaPaciente, 1, 12, 1, true).SetItemText("Habilitar configuração de paciente por tipo de serviço").BackToRow()
                        .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaPrefixoNumeroSerie, 1, 12, 1, true).SetItemText("Utilizar Prefixo Número de Série?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaTabelaDePrecoPorProduto, 1, 12, 1, true).SetItemText("Utilizar Configuração de Frete por Produto?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(lb_quantidademaximadecaracteres, 1, 8, 1, true).BackToRow()
            .NewItem(se_QuantidadeMaximaDeCaracteres, 9, 2, 1, true)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaImpressaoAF, 1, 12, 1, true).SetItemText("Utilizar Impressão de Autorização de Fornecimento?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaEstabelecimentoSolicitante, 1, 12, 1, true).SetItemText("Utilizar Estabelecimento Solicitante?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizarEquipamentosDoEstabelecimentoSolicitante, 1, 12, 1, true).SetItemText("       Utilizar Equipamento do Estab. Solicitante?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_FaturarFreteComRPS, 1, 12, 1, true).SetItemText("Faturar Frete com RPS/DPS?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_GeraDocumentoCobranca, 1, 12, 1, true).SetItemText("Gerar documento de cobrança (fatura ou pré-fatura)?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaGeracaoPreFatura, 1, 12, 1, true).SetItemText("Utilizar geração de Pré-fatura?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_BloquearNovosPedidosParaInadimplentes, 1, 12, 1, true).SetItemText("Bloquear novos pedidos para clientes inadimplentes?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_BloquearViagemSemVeiculo, 1, 12, 1, true).SetItemText("Bloquear criação de viagem sem veículo?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(lb_tempolimiteatualizacaoexpedicao, 1, 8, 1, true).BackToRow()
            .NewItem(se_TempoLimiteAtualizacaoExpedicao, 9, 2, 1, true)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_MostrarDetalhesPainelExpedicao, 1, 12, 1, true).SetItemText("Painel de Expedição - Mostrar detalhes (total por produto) ").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_MostrarMontagemPainelExpedicao, 1, 12, 1, true).SetItemText("Painel de Expedição - Mostrar coluna Montagem ").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_VincularEquipamentoContratoNaSeparacao, 1, 12, 1, true).SetItemText("Vincular Equipamento ao Contrato na Separação").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_AutoSelecionarUsuarioNoEmbarque, 1, 12, 1, true).SetItemText("Selecionar automaticamente usuário logado no embarque").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_BloquearAlteracaoEstabelecimentosTriagem, 1, 12, 1, true).SetItemText("Triagem Movimento - Não permitir alteração de estabelecimentos").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_NaoSugerirEstoqueDestinoPadraoTriagem, 1, 12, 1, true).SetItemText("Triagem Movimento - Não sugerir local padrão para estoque destino").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao, 1, 12, 1, true).SetItemText("Recepção - Impedir que o ativo seja recebido com OS não finalizada").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_ConcluirOSAoReceberEquipamentoRecepcao, 1, 12, 1, true).SetItemText("Recepção - Concluir OS ao receber equipamento").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_AlterarTipoValorParaVariavelAposPrazoDeDevolucao, 1, 12, 1, true).SetItemText(@"Processamento Contrato - Alterar tipo de valor para ""Váriável"" após prazo de devolução").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_ConferenciaAutomatizadaDeInconsistencia, 1, 12, 1, true).SetItemText("Processamento Contrato - conferência automatizada de inconsistências").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaVendedor, 1, 12, 1, true).SetItemText("Visualizar Vendedor na listagem de Pedido e Contrato").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_GeraCTE, 1, 12, 1, true).SetItemText("Habilitar geração de CTe").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_PrazoDeLocacaoObrigatorio, 1, 12, 1, true).SetItemText("Pedido - Prazo de Locação obrigatório").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_PrazoMinimoDevolucaoObrigatorio, 1, 12, 1, true).SetItemText("Pedido - Prazo mínimo de devolução obrigatório").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_PedidoEmailObrigatorio, 1, 12, 1, true).SetItemText("Pedido - E-mail obrigatório").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_UtilizaNomeObra, 1, 12, 1, true).SetItemText("Habilitar Nome da Obra?").BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(ce_habilitar_ibscbs, 1, 12, 1, true).SetItemText("Habilitar IBS/CBS?").BackToRow()
            .BackToLayoutControl().Build();
            

            // Size and window buttons are set here, but Show later replaces the border style and
            // turns minimize and maximize off again.
            View.MainForm.Controls.Add(LayoutView.Layout);
            View.MainForm.Text = "Configurações Gerais";
            View.MainForm.Width = 600;
            View.MainForm.Height = 590;
            View.MainForm.ShowInTaskbar = true;
            View.MainForm.ControlBox = true;
            View.MainForm.MinimizeBox = true;
            View.MainForm.MaximizeBox = true;
        }

        /// <summary>
        /// Order matters: the editors must exist before the layout places them, and before
        /// ParseFrom assigns their values and Tags.
        /// </summary>
        public ConfiguracoesGeraisEdit()
        {
            CreateComponent();
            BuildLayout();
            // The business-group id is null when there is no session or the session has no group.
            // In that case the x.grupoempresarial == grupoConfig filter below matches only global
            // rows, whose group is null.
            Guid? grupoConfig = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession() == null ||SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial == null ? (Guid?)null : SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id;
            // Group rows sort with key 0 and global rows with key 1, so List.Find in the setters
            // picks the group-specific value when both exist. Example: a group row with valor
            // "False" and a global row with "True" for the same campo load the box unchecked.
            this.Configuracoes = new ConfiguracoesController().RetriveAll(x => x.aplicacao == (int)Aplicacoes.dalvanixLocacoes)
                             .Where(x => x.grupoempresarial == grupoConfig || x.grupoempresarial == null)
                             .OrderBy(x => x.grupoempresarial == null ? 1 : 0)                  //gera uma ordenação onde em primeiro vetificamos se a configuração é referente ao grupo empresarial de da empresa em questao sendo esta a mais relevante,
                             .ToList();
            // Must run after Configuracoes is filled, because every setter searches and appends to
            // that list.
            ParseFrom();
        }

        /// <summary>
        /// Walks the shared control table. Check boxes load through SetConfigurationCheckEdit with
        /// their declared default, while other editors are loaded only by their defaultAction, if
        /// one is given.
        /// </summary>
        private void ParseFrom()
        {
            getMetaConfigs().ToList().ForEach(c =>
            {
                if (c.component is CheckEdit) SetConfigurationCheckEdit(c.component as CheckEdit, c.config, c.defaultChecked);
                else c.defaultAction?.Invoke();
            });

            // If any establishment has a prefix marked as used, the prefix option is locked and
            // cannot be changed from this form. DesabilitouPrefixoNumeroSerie reads this Enabled
            // flag before clearing prefixes.
            bool utilizaPrefixoNumeroSerie = new EstabelecimentoController().RetriveAll(x => x.prefixo_utilizado).Count>0;

            ce_UtilizaPrefixoNumeroSerie.Enabled = !utilizaPrefixoNumeroSerie;

            // Re-applies the dependency once all values are loaded, so the child box's Enabled
            // state matches the loaded parent value.
            OnChangeUtilizaEstabSolict(null, null);
        }

        /// <summary>
        /// A stored integer is shown in the editor. A missing or non-numeric value leaves the
        /// editor as created and appends a new entity holding "6"; Save also writes "6" if the
        /// editor text still fails to parse.
        /// </summary>
        private void SetQuantidadeMaximaDeCaracteresNumeroSerie()
        {
            ConfiguracaoEntity config = this.Configuracoes.Find(x => x.campo == (int)LocacoesConfig.QuantidadeMaximaDeCaracteresNumeroSerie);

            int valor;
            // When a stored row exists but its valor is not numeric, that row stays in the list
            // and the new one is appended after it. Later Find calls for this campo still return
            // the old row, and only the Tag points at the new one.
            if (config != null && int.TryParse(config.valor, out valor))
            {
                se_QuantidadeMaximaDeCaracteres.EditValue = valor;
            }
            else
            {
                config = new ConfiguracaoEntity() { aplicacao = (int)Aplicacoes.dalvanixLocacoes, valor = c_tamanho_minimo.ToString(), campo = (int)LocacoesConfig.QuantidadeMaximaDeCaracteresNumeroSerie };
                this.Configuracoes.Add(config);
            }

            se_QuantidadeMaximaDeCaracteres.Tag = config;
        }

        /// <summary>
        /// Same pattern as the serial-length setter, with "20" as the stored value for a missing or
        /// non-numeric entry.
        /// </summary>
        private void SetTempoLimiteExpedicao()
        {
            ConfiguracaoEntity config = this.Configuracoes.Find(x => x.campo == (int)LocacoesConfig.TempoLimiteAtualizacaoExpedicao);

            int valor;
            if (config != null && int.TryParse(config.valor, out valor))
            {
                se_TempoLimiteAtualizacaoExpedicao.EditValue = valor;
            }
            else
            {
                config = new ConfiguracaoEntity() { aplicacao = (int)Aplicacoes.dalvanixLocacoes, valor = c_tempoLimite_minimo.ToString(), campo = (int)LocacoesConfig.TempoLimiteAtualizacaoExpedicao };
                this.Configuracoes.Add(config);
            }

            se_TempoLimiteAtualizacaoExpedicao.Tag = config;
        }

        /// <summary>
        /// Values are stored as bool.ToString text, so only the exact string "True" checks the box;
        /// "true", "1" or any other text loads it unchecked. A missing key gets the declared
        /// default and a new entity, which Save then sends to SetConfiguration.
        /// </summary>
        private void SetConfigurationCheckEdit(CheckEdit edit, LocacoesConfig config, bool defaultChecked = false)
        {
            ConfiguracaoEntity configEst = this.Configuracoes.Find((x) => x.campo == (int)config);
            if (configEst != null)
            {
                edit.Checked = configEst.valor == true.ToString();
            }
            else
            {
                edit.Checked = defaultChecked;
                // The new entity sets aplicacao, campo and the default text only; it carries no
                // grupoempresarial.
                configEst = new ConfiguracaoEntity() { aplicacao = (int)Aplicacoes.dalvanixLocacoes, valor = defaultChecked.ToString(), campo = (int)config };
                this.Configuracoes.Add(configEst);
            }

            // Both ParseConfiguration overloads and GetConfigurationFromEdit read the entity back
            // from Tag, so every editor listed in getMetaConfigs needs this assignment before
            // Save.
            edit.Tag = configEst;
        }

        /// <summary>
        /// Copies the state of each editor named here into its Tag entity without persisting
        /// anything. It covers only these sixteen editors.
        /// </summary>
        private void ParseTo()
        {
            ParseConfiguration(ce_CriticaResponsavelFinanceiroComTipoNegocio);
            ParseConfiguration(ce_UtilizaPaciente);
            ParseConfiguration(ce_UtilizaPrefixoNumeroSerie);
            ParseConfiguration(ce_UtilizaTabelaDePrecoPorProduto);
            ParseConfiguration(se_QuantidadeMaximaDeCaracteres);
            ParseConfiguration(ce_UtilizaImpressaoAF);
            ParseConfiguration(ce_UtilizaEstabelecimentoSolicitante);
            ParseConfiguration(ce_UtilizarEquipamentosDoEstabelecimentoSolicitante);
            ParseConfiguration(se_TempoLimiteAtualizacaoExpedicao);
            ParseConfiguration(ce_UtilizaGeracaoPreFatura);
            ParseConfiguration(ce_BloquearNovosPedidosParaInadimplentes);
            ParseConfiguration(ce_BloquearViagemSemVeiculo);
            ParseConfiguration(ce_MostrarDetalhesPainelExpedicao);
            ParseConfiguration(ce_GeraDocumentoCobranca);
            ParseConfiguration(ce_MostrarMontagemPainelExpedicao);
            ParseConfiguration(ce_FaturarFreteComRPS);
        }

        /// <summary>
        /// Writes "True" or "False", the same text that SetConfigurationCheckEdit compares against
        /// on load.
        /// </summary>
        private void ParseConfiguration(CheckEdit CheckEdt)
        {

            ConfiguracaoEntity conf = (ConfiguracaoEntity)CheckEdt.Tag;

            conf.valor = CheckEdt.Checked.ToString();

        }

        /// <summary>
        /// Stores the editor text only when it parses as an integer. Otherwise it stores the text
        /// of c_tamanho_minimo, "6", for either spin editor.
        /// </summary>
        private void ParseConfiguration(SpinEdit SpintEdit)
        {

            ConfiguracaoEntity conf = (ConfiguracaoEntity)SpintEdit.Tag;

            int value;
            if (int.TryParse(SpintEdit.Text, out value))
            {
                conf.valor = SpintEdit.Text;
            }
            else
            {
                conf.valor = c_tamanho_minimo.ToString();
            }
        }

        /// <summary>
        /// Sequence: read the old prefix flag, validate, copy each editor into its entity and hand
        /// it to SetConfiguration, commit, clear prefixes if the flag was just turned off, then
        /// close. A validation failure returns with the form still open and nothing written.
        /// </summary>
        private void Save(Object Sender, EventArgs e)
        {
            // Captured before the loop below, because ParseConfiguration overwrites this same
            // entity's valor with the new check state.
            string utilizaPrefixoNumeroSerie_anterior = ((ConfiguracaoEntity)ce_UtilizaPrefixoNumeroSerie.Tag).valor;

            if (Validacao() == false) return;

            // Each key's value is handed to ConfiguracoesController.SetConfiguration inside
            // GetConfigurationFromEdit; this repository's SaveChanges is called once after the
            // loop.
            var configRepo = new YodaRepository<ConfiguracaoEntity>();
            var configDAO = configRepo.Set<ConfiguracaoEntity>();

            getMetaConfigs().ToList().ForEach(c =>
            {
                if (c.component is CheckEdit) ParseConfiguration(c.component as CheckEdit);
                else if (c.component is SpinEdit) ParseConfiguration(c.component as SpinEdit);

                GetConfigurationFromEdit(configRepo, configDAO, c.component);
            });
            
            configRepo.SaveChanges();

            // Runs only after the settings have been committed.
            DesabilitouPrefixoNumeroSerie(utilizaPrefixoNumeroSerie_anterior);

            View.MainForm.Close();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure with an alert: serial length above 30,
        /// below 6, refresh interval below 20 seconds, then existing assets. Example: a length of 5
        /// shows the "inferior a 6" alert and blocks the save.
        /// </summary>
        private bool Validacao()
        {
            if (int.Parse(se_QuantidadeMaximaDeCaracteres.EditValue.ToString()) > 30)
            {
                GUI.AlertMessage("Valor informado não pode ser superior a 30");
                return false;
            }
            else if (int.Parse(se_QuantidadeMaximaDeCaracteres.EditValue.ToString()) < 6)
            {
                GUI.AlertMessage("Valor informado não pode ser inferior a 6");
                return false;
            }
            else if (int.Parse(se_TempoLimiteAtualizacaoExpedicao.EditValue.ToString()) < 20)
            {
                GUI.AlertMessage("Tempo de atualização muito curto.");
                return false;
            }
           return ValidacaoAtivo();
        }

        /// <summary>
        /// Rejects a serial-length limit that is shorter than any existing asset's serial. Example:
        /// a limit of 8 with a 10-character serial stops the save, and the alert names that serial
        /// and its length of 10.
        /// </summary>
        private bool ValidacaoAtivo()
        {

            int quantidade_caracteres = int.Parse(se_QuantidadeMaximaDeCaracteres.EditValue.ToString());

            var baseAtivoController = new BaseAtivoController();
            // Filters assets whose serial is longer than the limit and orders them by serial
            // length, passing true as the third argument. Only the first result is reported.
            BaseAtivoEntity ativoErrado = baseAtivoController.RetriveAll(x => x.numero_serie.Length > quantidade_caracteres, y => y.numero_serie.Length, true).FirstOrDefault();
            if (ativoErrado != null)
            {
                GUI.AlertMessage("Existem ativos com quantidade de caracteres maior do que a configurada. Ativo com maior quantidade: '" + ativoErrado.numero_serie + "' com " + ativoErrado.numero_serie.Length.ToString() +" caracteres.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears prefixes only when the stored flag was "True" before saving, the box is now
        /// unchecked, and the box was enabled, meaning no establishment had a prefix marked as used
        /// when the form loaded.
        /// </summary>
        private void DesabilitouPrefixoNumeroSerie(string utilizaPrefixoNumeroSerie_anterior)
        {
            if (utilizaPrefixoNumeroSerie_anterior == true.ToString() && !ce_UtilizaPrefixoNumeroSerie.Checked && ce_UtilizaPrefixoNumeroSerie.Enabled)
            {
                // The update has no WHERE clause, so it sets prefixo_num_serie to null on every
                // row of ns.estabelecimentos.
                SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL("update ns.estabelecimentos set prefixo_num_serie = null ");
            }
        }

        /// <summary>
        /// Persists one key by passing the campo, valor and aplicacao held in the control's Tag
        /// entity to ConfiguracoesController.SetConfiguration.
        /// </summary>
        private void GetConfigurationFromEdit(YodaRepository<ConfiguracaoEntity> configRepo, System.Data.Entity.DbSet<ConfiguracaoEntity> configDAO, Control CheckEdt)
        {
            ConfiguracaoEntity conf = (ConfiguracaoEntity)CheckEdt.Tag;

            new ConfiguracoesController().SetConfiguration(conf.campo, conf.valor, conf.aplicacao);
        }

        /// <summary>
        /// Overrides the window options set in BuildLayout and opens the form with ShowDialog. The
        /// call returns only after the form closes, for example when Save succeeds.
        /// </summary>
        public void Show()
        {
            View.MainForm.FormBorderStyle = FormBorderStyle.FixedSingle;
            View.MainForm.StartPosition = FormStartPosition.CenterParent;
            View.MainForm.IsMdiContainer = true;
            View.MainForm.MinimizeBox = false;
            View.MainForm.MaximizeBox = false;
            View.MainForm.ShowIcon = false;
            View.MainForm.ShowDialog();
        }


        /// <summary>
        /// Builds a fresh array on each call. ParseFrom and Save both walk it, so an editor loads
        /// and saves only if it is listed here. ce_UtilizaEstabelecimentoSolicitante comes before
        /// its dependent box, so the child's own stored value is applied after the parent's.
        /// GeraDocumentoCobranca and FaturarFreteComRPS default to checked, and the two spin
        /// editors carry load actions instead of check defaults.
        /// </summary>
        private MetaConfig[] getMetaConfigs() => new MetaConfig[]
        {
            new MetaConfig(ce_CriticaResponsavelFinanceiroComTipoNegocio, LocacoesConfig.FiltraResposavelFinanceiroPorTipoDeNegocio),
            new MetaConfig(ce_UtilizaPaciente, LocacoesConfig.UtilizaPaciente),
            new MetaConfig(ce_UtilizaPrefixoNumeroSerie, LocacoesConfig.UtilizaPrefixoNumeroSerie),
            new MetaConfig(ce_UtilizaTabelaDePrecoPorProduto, LocacoesConfig.UtilizaTabelaDePrecoPorProduto),
            new MetaConfig(ce_UtilizaImpressaoAF, LocacoesConfig.UtilizaImpressaoAF),
            new MetaConfig(ce_UtilizaEstabelecimentoSolicitante, LocacoesConfig.UtilizaEstabelecimentoSolicitante),
            new MetaConfig(ce_UtilizarEquipamentosDoEstabelecimentoSolicitante, LocacoesConfig.UtilizaEquipamentoEstabelecimentoSolicitante),
            new MetaConfig(ce_GeraDocumentoCobranca, LocacoesConfig.GeraDocumentoCobranca, null, true),
            new MetaConfig(ce_UtilizaGeracaoPreFatura, LocacoesConfig.UtilizaGeracaoPreFatura),
            new MetaConfig(ce_BloquearNovosPedidosParaInadimplentes, LocacoesConfig.BloquearNovosPedidosParaInadimplentes),
            new MetaConfig(ce_BloquearViagemSemVeiculo, LocacoesConfig.BloquearViagemSemVeiculo),
            new MetaConfig(ce_MostrarDetalhesPainelExpedicao, LocacoesConfig.MostrarDetalhesPainelExpedicao),
            new MetaConfig(ce_AutoSelecionarUsuarioNoEmbarque, LocacoesConfig.AutoSelectUsuarioEmbarque),
            new MetaConfig(ce_BloquearAlteracaoEstabelecimentosTriagem, LocacoesConfig.BloquearAlteracaoEstabelecimentosTriagem),
            new MetaConfig(ce_NaoSugerirEstoqueDestinoPadraoTriagem, LocacoesConfig.NaoSugerirEstoqueDestinoPadraoTriagem),
            new MetaConfig(ce_MostrarMontagemPainelExpedicao, LocacoesConfig.MostrarMontagemPainelExpedicao),
            new MetaConfig(ce_ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao, LocacoesConfig.ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao),
            new MetaConfig(ce_AlterarTipoValorParaVariavelAposPrazoDeDevolucao, LocacoesConfig.AlterarTipoValorParaVariavelAposPrazoDeDevolucao),
            new MetaConfig(ce_ConcluirOSAoReceberEquipamentoRecepcao, LocacoesConfig.ConcluirOSAoReceberEquipamentoRecepcao),
            new MetaConfig(ce_FaturarFreteComRPS, LocacoesConfig.FaturarFreteComRPS, null, true),
            new MetaConfig(ce_UtilizaVendedor, LocacoesConfig.UtilizaVendedor),
            new MetaConfig(ce_ConferenciaAutomatizadaDeInconsistencia, LocacoesConfig.ConferenciaAutomatizadaDeInconsistencia),
            new MetaConfig(ce_GeraCTE, LocacoesConfig.GeraCte),
            new MetaConfig(ce_PrazoMinimoDevolucaoObrigatorio, LocacoesConfig.PrazoMinimoDevolucaoObrigatorio),
            new MetaConfig(ce_PrazoDeLocacaoObrigatorio, LocacoesConfig.PrazoDeLocacaoObrigatorio),
            new MetaConfig(ce_PedidoEmailObrigatorio, LocacoesConfig.PedidoEmailObrigatorio),
            new MetaConfig(ce_VincularEquipamentoContratoNaSeparacao, LocacoesConfig.VincularEquipamentoContratoNaSeparacao),
            new MetaConfig(ce_UtilizaNomeObra, LocacoesConfig.UtilizaNomeObra),
            new MetaConfig(ce_habilitar_ibscbs, LocacoesConfig.HabilitarIBSCBS),
            new MetaConfig(se_TempoLimiteAtualizacaoExpedicao, LocacoesConfig.TempoLimiteAtualizacaoExpedicao, SetTempoLimiteExpedicao),
            new MetaConfig(se_QuantidadeMaximaDeCaracteres, LocacoesConfig.QuantidadeMaximaDeCaracteresNumeroSerie, SetQuantidadeMaximaDeCaracteresNumeroSerie),
        };
        /// <summary>
        /// One row of the control table: the editor, its configuration key, the default for a check
        /// box whose key is missing, and a load action for editors that are not check boxes.
        /// </summary>
        private class MetaConfig
        {
            public Control component { get; set; }
            public LocacoesConfig config { get; set; }
            public bool defaultChecked { get; set; }
            public Action defaultAction { get; set; }
            public MetaConfig() { defaultAction = null; defaultChecked = false; }
            public MetaConfig(Control component, LocacoesConfig config, Action defaultAction = null, bool defaultChecked = false)
            {
                this.component = component;
                this.config = config;
                this.defaultAction = defaultAction;
                this.defaultChecked = defaultChecked;
            }
        }
    }
}
