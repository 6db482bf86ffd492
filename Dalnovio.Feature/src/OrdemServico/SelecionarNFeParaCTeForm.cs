/*
 * Lets the user tick NFes linked to one service order and sign, then generates a single CTe that
 * covers all of them. The constructor builds the controls and the tree list. The tree list loads
 * one row per distinct id_docfis and loads the starting emitente. The Gerar CTe handler merges the
 * ticked rows into one CTeWebDadosEntity, resolves the emitente and series, and sends the data
 * through ConfiguracaoAcessoApiService. It then saves the response against the order.
 * IdEmitenteCte and Emitente are shared state: ChangeEmitente updates them and the generation step
 * reads them.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.CTeWeb;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.source.CTeWeb.exceptions;
using Dalnovio.Feature.source.WebApi.exceptions;
using Dalnovio.Feature.WebApi;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    public class SelecionarNFeParaCTeForm : Form
    {
        /// <summary>
        /// These are the field names of the tree-list columns. The same names create the columns
        /// and read the check values back in NFesSelecionadas.
        /// </summary>
        const string columnSelecionado = "selecionado";
        const string columnEquipamento = "equipamento";
        const string columnNumero = "numero";
        const string columnValor = "valor";
        const string columnEmissao = "emissao";
        const string columnChave = "chave";
        const string columnAtivos = "ativos";

        private TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private DevExpress.XtraTreeList.TreeList tl_nfes { get; set; }
        private DevExpress.XtraEditors.SimpleButton btnGerarCTe { get; set; }
        private DevExpress.XtraEditors.SimpleButton btnFechar { get; set; }

        private DevExpress.XtraEditors.TextEdit TxtDescricaoEmitente { get; set; }
        private DevExpress.XtraEditors.TextEdit TxtCodigoEmitente { get; set; }
        private DevExpress.XtraEditors.SimpleButton BtnAlterarEmitente { get; set; }

        private OrdemServicoEntity OsEntity { get; set; }
        private OrdemServicoController Controller { get; set; }
        private int Sinal { get; set; }
        /// <summary>
        /// Holds the emitente chosen for the CTe. Guid.Empty leaves the emitente and series to be
        /// resolved from the estabelecimento during generation.
        /// </summary>
        private Guid IdEmitenteCte { get; set; }
        /// <summary>
        /// Loaded by ChangeEmitente; shown in the two text boxes and passed to the selection modal
        /// as its starting value.
        /// </summary>
        private EstabelecimentoLeanEntity Emitente { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null order or controller. It also passes on the
        /// exception FillTreelist throws when the order has no NFes for this sign, so no form is
        /// built in that case.
        /// </summary>
        public SelecionarNFeParaCTeForm(OrdemServicoEntity a_os, OrdemServicoController a_controller, int a_sinal, Guid emitente)
        {
            OsEntity = a_os ?? throw new ArgumentNullException("a_os");
            Controller = a_controller ?? throw new ArgumentNullException("a_controller");
            Sinal = a_sinal;
            IdEmitenteCte = emitente;

            StartPosition = FormStartPosition.CenterScreen;
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            CreateComponents();
            GetLayout();

            Text = "Selecionar NFe para Gerar CTe";
            Size = new System.Drawing.Size(900, 600);

            MaximizeBox = false;
            MinimizeBox = false;

            // The layout is added only after GetLayout has placed every control in it.
            Controls.Add(LayoutViewEdit.Layout);
        }

        private void CreateComponents()
        {
            btnGerarCTe = LayoutControlComponentDesigner.Button().CreateSimpleButton("Gerar CTe", OnGerarCTeClick);
            btnFechar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Fechar", (s, e) => Close());
            TxtDescricaoEmitente = LayoutControlComponentDesigner.TextEdit().Create(false);
            TxtCodigoEmitente = LayoutControlComponentDesigner.TextEdit().Create(false);
            BtnAlterarEmitente = LayoutControlComponentDesigner.Button().CreateSimpleButton("Alterar", AlterarEmitenteClick);

            // This must run after the emitente text boxes exist, because CreateTreeList ends by
            // calling ChangeEmitente, which writes to them.
            CreateTreeList();
        }

        private void CreateTreeList()
        {
            tl_nfes = LayoutControlComponentDesigner.TreeList().Create();

            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, " ", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "NFe - Número", columnNumero, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Produto", columnEquipamento, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Valor Frete", columnValor, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Emissão", columnEmissao, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Chave", columnChave, false);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Equipamentos", columnAtivos, true);

            // Each column is looked up by field name; First throws if a name was not created
            // above.
            var colSelecionado = tl_nfes.Columns.Where(x => x.FieldName == columnSelecionado).First();
            // The check editor makes the selection column editable. Its value is what
            // NFesSelecionadas casts to bool.
            colSelecionado.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            colSelecionado.OptionsColumn.AllowEdit = true;
            colSelecionado.OptionsColumn.AllowFocus = true;
            colSelecionado.OptionsColumn.AllowSize = true;

            var colNumero = tl_nfes.Columns.Where(x => x.FieldName == columnNumero).First();
            colNumero.Visible = true;

            var colEquipamento = tl_nfes.Columns.Where(x => x.FieldName == columnEquipamento).First();
            colEquipamento.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            colEquipamento.OptionsColumn.AllowSize = true;

            var colCliente = tl_nfes.Columns.Where(x => x.FieldName == columnValor).First();
            colCliente.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCalcEdit();
            colCliente.OptionsColumn.AllowSize = true;

            var colEmissao = tl_nfes.Columns.Where(x => x.FieldName == columnEmissao).First();
            colEmissao.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("dd/MM/yyyy");
            colEmissao.OptionsColumn.AllowSize = true;

            var colChave = tl_nfes.Columns.Where(x => x.FieldName == columnChave).First();
            colChave.Visible = false;

            var colAtivos = tl_nfes.Columns.Where(x => x.FieldName == columnAtivos).First();
            colAtivos.Visible = true;

            // Rows are loaded before BestFitColumns so the widths fit the data. The selection
            // column is fixed afterwards so it keeps that fitted width.
            FillTreelist();
            tl_nfes.BestFitColumns();

            colSelecionado.OptionsColumn.FixedWidth = true;

            // Loads the emitente given to the constructor into Emitente and the text boxes.
            ChangeEmitente(IdEmitenteCte);
        }

        private void FillTreelist()
        {
            Guid t_ordemservico = OsEntity.ordemservico;
            int t_sinal = Sinal;
            // Consultar NFes vinculadas à OS
            var repo = new YodaRepository<CTeWebDadosEntity>();
            // Only rows for this order and this sign are returned.
            var nfes = repo.RetriveAll(x => x.ordemservico == t_ordemservico && x.codigo_sinal == t_sinal);

            // An empty result ends with an exception. Because this runs from the constructor, the
            // form is not created.
            if (nfes.Count == 0)
            {
                throw new Exception("Não foram encontradas NFes vinculadas a esta OS.");
            }

            // Agrupar NFs por id_docfis (uma NF pode ter múltiplas entradas para multi-equipamento)
            var nfesUnicas = nfes
                .Where(nfe => nfe.id_docfis.HasValue)
                .GroupBy(nfe => nfe.id_docfis.Value)
                .Select(grupo => grupo.First())
                .ToList();

            // Rows without id_docfis are dropped, and each id_docfis keeps only its first row. For
            // example, rows with id_docfis A, A and B plus one with none give two nodes, so count
            // equals the number of distinct id_docfis.
            int count = 0;
            foreach (var nfe in nfesUnicas)
            {
                // Values follow the order in which the columns were created. The product cell
                // falls back from carga_produto_predominante to numero_externo, then to the
                // literal NFe.
                tl_nfes.Nodes.Add(new object[]
                {
                    false,                                                  // selecionado
                    nfe.nota_numero,                                        // número da NF
                    nfe.carga_produto_predominante ?? nfe.numero_externo ?? "NFe", // equipamento/produto
                    nfe.valor,                                              // valor frete
                    nfe.emissao,                                            // emissão
                    nfe.chave_nfe,                                          // chave
                    nfe.ativos                                              // ativos (pipe-separated)
                });
                // The grouped row is stored in the node's Tag, so the selection returns entities
                // rather than cell values. The totals merged later come from this first row of
                // each group.
                tl_nfes.Nodes[tl_nfes.Nodes.Count - 1].Tag = nfe;
                count++;
            }

            // Count is zero only when every retrieved row lacked id_docfis; the title then keeps
            // its default text.
            if (count == 0)
            {
                GUI.AlertMessage("Todas as NFes vinculadas já possuem CTe gerada.");
            }
            else
            {
                // For example, three distinct NFes give the title suffix "3 NFe(s)
                // disponível(is)".
                this.Text = $"Selecionar NFe para Gerar CTe - {count} NFe(s) disponível(is)";
            }
        }

        private void OnGerarCTeClick(object sender, EventArgs e)
        {
            // Commits any open check edit, so a box ticked just before the click is counted.
            tl_nfes.PostEditor();
            var nfesSelecionadas = NFesSelecionadas();

            if (nfesSelecionadas.Count == 0)
            {
                GUI.ErrorMessage("Selecione pelo menos uma NFe.");
                return;
            }

            int sucesso = 0;
            int falhas = 0;
            string ultimoErro = "";
            // The first selected NFe that is consulted successfully supplies the base data. Later
            // ones are merged into it, so every selection ends up in one CTe.
            CTeWebDadosEntity dados = null;

            foreach (var nfe in nfesSelecionadas)
            {
                try
                {
                    if (dados == null)
                    {
                        // Consults the full CTe data for this NFe's id_docfis. A CTeWebException
                        // leaves dados null, so the next NFe is consulted in its place.
                        dados = new CTeWebController().ConsultarDadosCTePorDocFis(OsEntity.ordemservico, Sinal, nfe.id_docfis);
                    }
                    else
                    {
                        // Adds this NFe's key and sums its value, cargo total and item count. For
                        // example, a consulted valor of 100 plus further NFes of 50 and 25 gives
                        // 175.
                        dados.demaisChaves.Add(nfe.chave_nfe);
                        dados.valor += nfe.valor;
                        dados.carga_valor_total += nfe.carga_valor_total;
                        dados.quantidade_itens_nota += nfe.quantidade_itens_nota;
                    }
                }
                catch (CTeWebException ex)
                {
                    falhas++;
                    ultimoErro = ex.Message;
                }
            }

            // Any consultation failure stops the process before the series is resolved, and only
            // the last error message is shown.
            if (falhas > 0)
            {
                GUI.ErrorMessage($"Erro ao gerar CTe: {ultimoErro}");
                return;
            }

            try
            {
                var estabelecimentoController = new EstabelecimentoController();

                // A chosen emitente replaces both emitente and estabelecimento, and it must have
                // its own default CTe series.
                if (IdEmitenteCte != Guid.Empty)
                {
                    dados.emitente = IdEmitenteCte;
                    dados.estabelecimento = IdEmitenteCte;

                    var serieEmitente = estabelecimentoController.SeriePadraoCte(IdEmitenteCte);
                    if (serieEmitente == null)
                    {
                        GUI.ErrorMessage("Emitente selecionado não tem série padrão para CTe.");
                        return;
                    }

                    // The series number is the first three characters (or fewer) parsed as an
                    // integer. For example, 001 gives 1 and 12 gives 12; a non-numeric prefix
                    // stops the process with an error.
                    string numeroSerieEmitente = new string(serieEmitente.numero.Take(3).ToArray());
                    if (int.TryParse(numeroSerieEmitente, out int serieEmitenteNumero))
                    {
                        dados.numero_serie = serieEmitenteNumero;
                    }
                    else
                    {
                        GUI.ErrorMessage("Número de série inválido " + numeroSerieEmitente);
                        return;
                    }
                    dados.id_serie = serieEmitente.serie;
                }

                // Fallback when no series is set yet. It uses the estabelecimento's default
                // series; failing that, it uses the estabelecimento's default emitente, which
                // becomes both emitente and estabelecimento, and that emitente's series.
                if (!dados.id_serie.HasValue || dados.id_serie.Value == Guid.Empty)
                {
                    var serie = estabelecimentoController.SeriePadraoCte(dados.estabelecimento);
                    if (serie == null)
                    {
                        var emitentePadrao = estabelecimentoController.EmitentePadrao(dados.estabelecimento);
                        if (emitentePadrao == null)
                        {
                            GUI.ErrorMessage("Estabelecimento sem série padrão de CTe nem emitente padrão");
                            return;
                        }

                        dados.emitente = emitentePadrao.emitente;
                        dados.estabelecimento = emitentePadrao.emitente;

                        serie = estabelecimentoController.SeriePadraoCte(emitentePadrao.emitente);
                        if (serie == null)
                        {
                            GUI.ErrorMessage("Emitente padrão do estabelecimento não tem série de CTe");
                            return;
                        }
                    }

                    // Parsed the same way as the chosen emitente's series number.
                    string numeroSerie = new string(serie.numero.Take(3).ToArray());
                    if (int.TryParse(numeroSerie, out int serieNumero))
                    {
                        dados.numero_serie = serieNumero;
                    }
                    else
                    {
                        GUI.ErrorMessage("Número de série inválido " + numeroSerie);
                        return;
                    }
                    dados.id_serie = serie.serie;
                }

                // The number is sent as 0, and the product description is cut to 60 characters
                // before the request.
                dados.numero = "0";
                if (dados.carga_produto_predominante != null && dados.carga_produto_predominante.Length > 60)
                    dados.carga_produto_predominante = dados.carga_produto_predominante.Substring(0, 60);

                var service = new ConfiguracaoAcessoApiService();
                // The service response is saved against the order through the controller passed to
                // the form.
                string retornoCte = service.GerarCTe(dados);
                Controller.SalvarCTe(retornoCte, OsEntity.ordemservico);
                // Each click generates one CTe, so sucesso here is at most 1.
                sucesso++;
            }
            catch (WebApiException ex)
            {
                falhas++;
                ultimoErro = ex.Message;
            }
            catch (Exception ex)
            {
                falhas++;
                // For any other exception, the innermost message is reported by following
                // InnerException to the end of the chain.
                Exception inner = ex;
                while (inner.InnerException != null)
                    inner = inner.InnerException;
                ultimoErro = inner.Message;
            }

            // On full success the form closes. Otherwise it stays open with the selection intact
            // for another attempt.
            if (sucesso > 0 && falhas == 0)
            {
                GUI.InfoMessage($"{sucesso} CTe(s) gerada(s) com sucesso!");
                Close();
            }
            else if (sucesso > 0 && falhas > 0)
            {
                GUI.AlertMessage($"{sucesso} CTe(s) gerada(s) com sucesso.\n{falhas} falha(s). Último erro: {ultimoErro}");
            }
            else
            {
                GUI.ErrorMessage($"Erro ao gerar CTe: {ultimoErro}");
            }
        }

        private List<CTeWebDadosEntity> NFesSelecionadas()
        {
            List<CTeWebDadosEntity> selecionadas = new List<CTeWebDadosEntity>();
            // Selects rows whose selection cell is true. The cast relies on every row holding a
            // bool, which FillTreelist sets to false at first.
            foreach (var node in tl_nfes.Nodes.Where<DevExpress.XtraTreeList.Nodes.TreeListNode>(x => (bool)x.GetValue(columnSelecionado)))
            {
                CTeWebDadosEntity nfe = (CTeWebDadosEntity)node.Tag;
                selecionadas.Add(nfe);
            }
            return selecionadas;
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // Three rows: the action buttons; the emitente code, description and Alterar button;
            // and the tree list.
            LayoutViewEdit.AddRows(3);
            LayoutViewEdit.GetRow()
                        .NewItem(btnGerarCTe, 1, 3)
                        .BackToRow()
                        .NewItem(btnFechar, 4, 3)
                        .BackToRow()
                        .BackToLayoutControl()
                        .GetRow()
                        .NewItem(TxtCodigoEmitente, 1, 3).SetItemText("Emitente", true, false)
                        .BackToRow()
                        .NewItem(TxtDescricaoEmitente, 4, 7)
                        .BackToRow()
                        .NewItem(BtnAlterarEmitente, 11, 2)
                        .BackToRow()
                        .BackToLayoutControl()
                        .GetRow()
                        .NewItem(tl_nfes)
                        .BackToRow()
                        .BackToLayoutControl()
                        .Build();

            return LayoutViewEdit;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ClientSize = new System.Drawing.Size(282, 253);
            Name = "SelecionarNFeParaCTeForm";
            ShowIcon = false;
            ResumeLayout(false);
        }

        private void AlterarEmitenteClick(object sender, EventArgs e)
        {
            SelectEmitenteViewEdit viewEdit = new SelectEmitenteViewEdit();
            // The current Emitente is passed to the modal, and ShowModal waits until the modal
            // closes.
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(viewEdit, YodaViewLayoutMode.Web, Emitente)
                .ShowModal();
            // A null or empty selection keeps the current emitente.
            if (viewEdit.EmitenteId != null && viewEdit.EmitenteId != Guid.Empty)
                ChangeEmitente(viewEdit.EmitenteId.Value);
        }

        /// <summary>
        /// Sets IdEmitenteCte, which the Gerar CTe handler reads. It then reloads Emitente and
        /// shows its code and description in the text boxes.
        /// </summary>
        private void ChangeEmitente(Guid idNovoEmitente)
        {
            IdEmitenteCte = idNovoEmitente;
            Emitente = new YodaRepository<EstabelecimentoLeanEntity>().RetrieveById(IdEmitenteCte);
            TxtCodigoEmitente.Text = Emitente.codigo;
            TxtDescricaoEmitente.Text = Emitente.descricao;
        }
    }
}
