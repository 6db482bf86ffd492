/*
 * Shows a dialog listing the service order's candidate return fiscal documents and links the one
 * the user ticks to that order. Building the form loads up to 100 documents from PostgreSQL into
 * the tree, with each node's Tag holding the row object that later supplies the document id. On
 * Associar, the checked row is validated, GeraDANFE supplies a comma-separated list of
 * object-service ids, and one transaction inserts the link, points those object rows at the
 * document and refills its municipality codes. OsEntity and tl_nfes are the state shared by every
 * step, and the components must exist before GetLayout places them.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTreeList;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Npgsql;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.OrdemServico
{
    public class AssociarNFeRetiradaForm : Form
    {
        /// <summary>
        /// Field names bound to the tree columns; columnSelecionado is also the key that validation
        /// and selection use to read each node's checkbox value.
        /// </summary>
        private const string columnSelecionado = "selecionado";
        private const string columnNumero = "numero";
        private const string columnValor = "valor";
        private const string columnEmissao = "emissao";
        private const string columnId = "id";

        private TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private TreeList tl_nfes { get; set; }


        private SimpleButton btnAssociar { get; set; }
        private SimpleButton btnFechar { get; set; }

        private OrdemServicoEntity OsEntity { get; set; }

        /// <summary>
        /// The order of steps matters: CreateComponents builds the buttons and the tree and already
        /// queries the database, and only then can GetLayout place them. If no document is found,
        /// the exception from FillTreelist leaves this constructor, so the caller gets an exception
        /// and no form.
        /// </summary>
        public AssociarNFeRetiradaForm(OrdemServicoEntity a_os)
        {
            OsEntity = a_os ?? throw new ArgumentNullException(nameof(a_os));

            this.StartPosition = FormStartPosition.CenterScreen;
            LayoutViewEdit = new TableLayoutControlDesigner();
            CreateComponents();

            GetLayout();

            this.Text = $"Associar NFe de Retirada à OS";
            this.Size = new System.Drawing.Size(800, 600);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // The layout control is added only after GetLayout has built it, so it is the form's
            // single content control.
            Controls.Add(LayoutViewEdit.Layout);
        }

        private void CreateComponents()
        {
            btnAssociar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Associar", OnAssociarClick);

            btnFechar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Fechar", (s, e) => this.Close());
            
            CreateTreeList();
        }

        private void CreateTreeList()
        {
            tl_nfes = LayoutControlComponentDesigner.TreeList().Create();
            // Columns are created in this order so that the positional value array in FillTreelist
            // (false, numero, valor, emissao, id_pessoa) lands in the matching columns.
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, " ", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Número", columnNumero, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Valor", columnValor, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Emissão", columnEmissao, true);

            // id_pessoa is kept as a hidden column; the document id has no column at all and
            // travels only in the node Tag.
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_nfes, "Id Pessoa", "id_pessoa", false);

            var col = tl_nfes.Columns.Where(x => x.FieldName == columnSelecionado).First();
            // Only the checkbox column is made editable and focusable here, so ticking a row is
            // the user's way of choosing a document.
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            col.OptionsColumn.AllowEdit = true;
            col.OptionsColumn.AllowFocus = true;
            col.OptionsColumn.AllowSize = true;

            col = tl_nfes.Columns.Where(x => x.FieldName == columnNumero).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit();
            col.OptionsColumn.AllowSize = true;

            col = tl_nfes.Columns.Where(x => x.FieldName == columnValor).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCalcEdit();
            col.OptionsColumn.AllowSize = true;

            col = tl_nfes.Columns.Where(x => x.FieldName == columnEmissao).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("dd/MM/yyyy");
            col.OptionsColumn.AllowSize = true;

            var colIdPessoa = tl_nfes.Columns.Where(x => x.FieldName == "id_pessoa").First();
            colIdPessoa.Visible = false;

            // Rows are filled before BestFitColumns so widths fit the loaded data, and FixedWidth
            // is set afterwards so the checkbox column keeps its fitted width.
            FillTreelist();
            tl_nfes.BestFitColumns();

            col = tl_nfes.Columns.Where(x => x.FieldName == columnSelecionado).First();
            col.OptionsColumn.FixedWidth = true;
        }

        private void FillTreelist()
        {
            // Buscar NFes de retirada da operação de retorno, com sinal = 1, nas situações 2, 52 ou 53, do cliente da OS, não associadas a esta OS
            var lista = new List<Object>();

            // The shared connection factory's result is cast to NpgsqlConnection, and the using
            // block closes it once the rows are read.
            using (var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
            {
                conn.Open();

                // Operação de retorno da área de negócio da OS
                var idOperacao = OsEntity.AreaNegocio.id_operacao_retorno;
                // If the order has no client, Guid.Empty is sent, so only documents whose
                // id_pessoa equals the empty GUID could match.
                var idPessoa = OsEntity?.cliente_id ?? Guid.Empty;
                // The LEFT JOIN with IS NULL keeps only documents not yet linked to this order; a
                // document linked to a different order still appears, because the join also
                // filters on @ordemservico.
                var sql = $"SELECT id, COALESCE(numero,'') as numero, COALESCE(valor,0) as valor, emissao, id_pessoa\n" +
                          $"                                FROM ns.df_docfis nota\n" +
                          $"                                LEFT JOIN servicos.ordensservicos_docfis osdoc\n" +
                          $"                                    ON osdoc.docfis_id = nota.id\n" +
                          $"                                    AND osdoc.ordemservico_id = @ordemservico\n" +
                          $"                                WHERE osdoc.docfis_id IS NULL\n" +
                          $"                                AND nota.sinal = 1\n" +
                          $"                                AND nota.situacao in (2,52,53)\n" +
                          $"                                AND nota.id_pessoa = @id_pessoa AND nota.documento_operacao = @id_operacao";

                // Newest emission first, rows with no emission date last, ties broken by number
                // descending, at most 100 rows.
                sql += $" ORDER BY emissao DESC NULLS LAST, numero DESC LIMIT 100";

                using (var command = new NpgsqlCommand(sql, conn))
                {
                    command.Parameters.AddWithValue("ordemservico", OsEntity.ordemservico);
                    command.Parameters.AddWithValue("id_pessoa", idPessoa);
                    // A missing return operation is sent as DBNull; an equality comparison with
                    // NULL matches no row, so the list comes back empty and the exception below is
                    // raised.
                    command.Parameters.AddWithValue("id_operacao", idOperacao.HasValue ? (object)idOperacao.Value : DBNull.Value);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // An anonymous object per row; its properties are read back later
                            // through dynamic in the insert loop and the success message. Null
                            // columns become an empty string, 0, or a null date or GUID.
                            lista.Add(new
                            {
                                id = reader.GetGuid(0),
                                numero = reader.IsDBNull(1) ? string.Empty : reader.GetString(1),
                                valor = reader.IsDBNull(2) ? 0m : reader.GetDecimal(2),
                                emissao = reader.IsDBNull(3) ? (DateTime?)null : reader.GetDateTime(3),
                                id_pessoa = reader.IsDBNull(4) ? (Guid?)null : reader.GetGuid(4)
                            });
                        }
                    }
                }
            }

            // An empty result is treated as an error rather than shown as an empty grid.
            if (lista.Count == 0)
            {
                throw new Exception("Não foram encontradas NFes de retirada disponíveis para associação.");
            }

            foreach (dynamic item in lista)
            {
                // Each node starts unchecked, and its Tag keeps the whole row object so the id can
                // be recovered from a checked node.
                tl_nfes.Nodes.Add(new object[] { false, item.numero, item.valor, item.emissao, item.id_pessoa });
                tl_nfes.Nodes[tl_nfes.Nodes.Count - 1].Tag = item;
            }

            // Atualiza título com total
            this.Text = $"Associar NFe de Retirada à OS - {lista.Count} NFe(s) disponível(is)";
        }


        private void OnAssociarClick(object sender, EventArgs e)
        {
            // PostEditor commits a checkbox still being edited, so a tick the user just made is
            // counted by the validation.
            tl_nfes.PostEditor();
            if (!ValidacaoAplicacao())
            {
                return;
            }

            var nfesSelecionadas = NFesSelecionadas();

            // Primeiro gera o documento fiscal, se der erro não atualiza os dados no banco
            var codigosObjetos = new OrdemServicoController().GeraDANFE(OsEntity, apenas_retornar_osos: true);

            if (string.IsNullOrEmpty(codigosObjetos))
            {
                GUI.AlertMessage($"Não foi possível associar a NFe de Retirada.");
                return;
            }

            // Any exception inside, including the one rethrown by AtualizarCodigosMunicipioNFe,
            // skips Commit, so disposing the transaction rolls back all writes; the user sees the
            // message and the form stays open.
            try
            {
                using (var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
                {
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        foreach (dynamic nota in nfesSelecionadas)
                        {
                            Guid nfeSelecionada = nota.id;

                            // Insere na tabela ordensservicos_docfis
                            var sql = "INSERT INTO servicos.ordensservicos_docfis (ordemservico_id, docfis_id) " +
                                        "SELECT @ordemservico, @id_nfe " +
                                        "WHERE NOT EXISTS ( " +
                                        "    SELECT 1 FROM servicos.ordensservicos_docfis " +
                                        "    WHERE ordemservico_id = @ordemservico " +
                                        "      AND docfis_id = @id_nfe)";
                            using (var command = new NpgsqlCommand(sql, conn, transaction))
                            {
                                command.Parameters.AddWithValue("ordemservico", OsEntity.ordemservico);
                                command.Parameters.AddWithValue("id_nfe", nfeSelecionada);
                                command.ExecuteNonQuery();
                            }

                            // Atualizando a tabela ordensservicosobjetosservicos
                            sql = "UPDATE servicos.ordensservicosobjetosservicos SET id_docfis_retorno_associada = @nfeId " +
                                  " WHERE ordemservicoobjetoservico = ANY( string_to_array(@osos, ',')::uuid[] )";
                            using (var command = new NpgsqlCommand(sql, conn, transaction))
                            {
                                command.Parameters.AddWithValue("nfeId", nfeSelecionada);
                                command.Parameters.AddWithValue("osos", codigosObjetos);
                                command.ExecuteNonQuery();
                            }

                            // Runs on the same connection and transaction, so the municipality
                            // update commits or rolls back together with the link.
                            AtualizarCodigosMunicipioNFe(nfeSelecionada, conn, transaction);
                        }
                        transaction.Commit();
                    }
                    // Validation allows exactly one checked row, so the first selected item is the
                    // document just linked.
                    dynamic notaAssociada = nfesSelecionadas.First();
                    string numeroNFe = notaAssociada.numero;
                    // Falls back to the order's GUID when it has no number.
                    var numeroOS = OsEntity.numero?.ToString() ?? OsEntity.ordemservico.ToString();

                    GUI.InfoMessage($"NFe de numero {numeroNFe} associada a OS de numero {numeroOS}");
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage($"Erro ao associar NFe: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns the Tags of checked nodes in tree order; the (bool) cast relies on every node
        /// having been created with a boolean in the checkbox column.
        /// </summary>
        private List<Object> NFesSelecionadas()
        {
            var checkeds = new List<Object>();

            foreach (var node in tl_nfes.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)))
            {
                var tag = node.Tag;
                checkeds.Add(tag);
            }
            return checkeds;
        }

        /// <summary>
        /// Exactly one checked node passes: zero or more than one shows an error and returns false,
        /// which stops OnAssociarClick before GeraDANFE runs.
        /// </summary>
        private bool ValidacaoAplicacao()
        {
            int count = tl_nfes.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)).Count();
            if (count == 0)
            {
                GUI.ErrorMessage("Nenhuma NFe selecionada!");
                return false;
            }
            if (count > 1)
            {
                GUI.ErrorMessage($"Selecione apenas uma NFe! Só é permitida uma NFe por vez.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if the order has any linked document at all, whichever document it is.
        /// </summary>
        private bool VerificarNFeJaAssociada()
        {
            try
            {
                using (var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
                {
                    conn.Open();
                    var sql = @"
                        SELECT COUNT(*) 
                        FROM servicos.ordensservicos_docfis 
                        WHERE ordemservico_id = @os_id";

                    using (var command = new NpgsqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@os_id", OsEntity.ordemservico);

                        // COUNT(*) comes back from PostgreSQL as bigint, so the scalar is unboxed
                        // as long.
                        var count = (long)command.ExecuteScalar();
                        return count > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage($"Erro ao verificar NFes associadas: {ex.Message}");
                return true; // Em caso de erro, assume que existe para evitar duplicação
            }
        }

        /// <summary>
        /// Two correlated updates copy an IBGE code from ns.enderecos: codmunic from the document's
        /// pickup address and municdest from its delivery address. If the subquery finds no
        /// address, the column is set to NULL. Any failure is replaced by a generic exception
        /// without the original message, and the caller's transaction then rolls back.
        /// </summary>
        private void AtualizarCodigosMunicipioNFe(Guid nfeId, NpgsqlConnection conn, NpgsqlTransaction transaction)
        {
            try
            {
                // Usar os dados do endereço de retirada da NFe
                var sqlcodmunic = @"
                UPDATE ns.df_docfis
                SET codmunic = (
                    SELECT e.ibge
                    FROM ns.enderecos e
                    JOIN ns.df_enderecos_retiradasentregas re ON e.endereco = re.df_endereco_retiradaentrega
                    WHERE re.df_endereco_retiradaentrega = ns.df_docfis.df_endereco_retirada
                    LIMIT 1
                )
                WHERE id = @nfe_id;";
                using (var command = new NpgsqlCommand(sqlcodmunic, conn, transaction))
                {
                    command.Parameters.AddWithValue("nfe_id", nfeId);
                    var resultado = command.ExecuteNonQuery();
                }

                // Atualiza também o municdest, que é o município de entrega/destino (df_endereco_entrega)
                var sqlmuncdest = @"
                UPDATE ns.df_docfis
                SET municdest = (
                    SELECT e.ibge
                    FROM ns.enderecos e
                    JOIN ns.df_enderecos_retiradasentregas re ON e.endereco = re.df_endereco_retiradaentrega
                    WHERE re.df_endereco_retiradaentrega = ns.df_docfis.df_endereco_entrega
                    LIMIT 1
                )
                WHERE id = @nfe_id;";

                using (var command = new NpgsqlCommand(sqlmuncdest, conn, transaction))
                {
                    command.Parameters.AddWithValue("nfe_id", nfeId);
                    var resultado = command.ExecuteNonQuery();
                }
            }
            catch
            {
                throw new Exception("Erro ao atualizar os códigos dos municípios de retirada e entrega na NFe.");
            }
        }

        private Guid GetIdOrigemLinha(NpgsqlConnection conn, NpgsqlTransaction transaction)
        {
            // Buscar primeira origem de linha da OS
            var sqlOrigem = "SELECT ordemservicoobjetoservico FROM servicos.ordensservicosobjetosservicos WHERE ordemservico_id = @ordemservico_id LIMIT 1";
            using (var command = new NpgsqlCommand(sqlOrigem, conn, transaction))
            {
                command.Parameters.AddWithValue("ordemservico_id", OsEntity.ordemservico);
                var result = command.ExecuteScalar();
                // Guid.Empty stands for "no row", whether the query returned nothing or a NULL.
                return result != null && result != DBNull.Value ? (Guid)result : Guid.Empty;
            }
        }

        private Guid GetIdLinhaNFe(Guid nfeId, NpgsqlConnection conn, NpgsqlTransaction transaction)
        {
            // Buscar o df_linha da NFe selecionada
            var sqlNFe = "SELECT df_linha FROM ns.df_linhas WHERE id_docfis = @id_docfis LIMIT 1";
            using (var command = new NpgsqlCommand(sqlNFe, conn, transaction))
            {
                command.Parameters.AddWithValue("id_docfis", nfeId);
                var result = command.ExecuteScalar();
                return result != null && result != DBNull.Value ? (Guid)result : Guid.Empty;
            }
        }

        /// <summary>
        /// Declares two rows: the first holds the Associar and Fechar buttons, the second holds the
        /// document tree. Build finalizes the designer, and the same instance is returned and also
        /// added to the form by the constructor.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {

            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow().NewItem(btnAssociar, 1, 3, 1, true).BackToRow()
                             .NewItem(btnFechar, 4, 3, 1, true).BackToRow()
                        .BackToLayoutControl().GetRow().NewItem(tl_nfes, 1, true).BackToRow()
                        .BackToLayoutControl().Build();
            return LayoutViewEdit;
        }

        /// <summary>
        /// Sets designer defaults: a 282x253 client area, the form name and a hidden icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(282, 253);
            this.Name = "AssociarNFeRetiradaForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}
