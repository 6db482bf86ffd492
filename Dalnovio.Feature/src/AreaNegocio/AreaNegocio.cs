/*
 * Carries business areas and their states to a server API, and starts an external CRM program for
 * proposals. AreaNegocioNovoAPI and the parser methods of AreaNegocioEstadoEntity build flat
 * payloads, turning Guids into strings and enums into ints. The two controllers pass these
 * payloads to APIController.ExecuteAPI, creating a new APIController for each call and disposing
 * it when the call returns. The CRM methods of AreaNegocioController build a space-separated
 * argument string from the current database session and add tokens for the chosen action.
 * ChamadaCRM then appends the group id and starts the CRM process, and only email sending waits
 * for it and reports its exit code.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// Flat payload for creating a business area, tied to the API layer by the service and api
    /// names in the attribute. Ids travel as strings and optional layouts as nullable ints, so an
    /// unset layout stays null rather than becoming zero.
    /// </summary>
    [API("servicos", "api_AreaNegocioNovo")]
    public class AreaNegocioNovoAPI : APIModel
    {
        public string areanegocio { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string id_operacao_pv { get; set; }
        public bool gerarcontratoautorizado { get; set; }
        public bool tornarcampodescricaoobrigatorio { get; set; }
        public bool exigirresponsavellegal { get; set; }
        public string modelocontrato { get; set; }
        public string id_tabela_de_preco { get; set; }
        public bool utilizapaciente { get; set; }
        public bool complementacontrato { get; set; }
        public bool processa_primeira_renovacao { get; set; }
        public string id_operacao_os { get; set; }
        public string id_tabela_de_preco_entrega { get; set; }
        public string rateiopadrao { get; set; }
        public string id_operacao_retorno { get; set; }
        public string formapagamentoservicosrecorrentes { get; set; }
        public bool processa_primeira_locacao { get; set; }
        public int? layout_os_saida { get; set; }
        public int? layout_os_retirada { get; set; }
        public string id_grupoempresarial { get; set; }
        public string id_templatedefault { get; set; }
        public int? layout_fatura_locacao { get; set; }
        public string formapagamentoservicosnaorecorrentes { get; set; }
        public bool usavencimentomodelocontrato { get; set; }
        public bool crianota { get; set; }
        public bool podegerarfaturatituloaberto { get; set; }
        public string id_estabelecimento { get; set; }
        public bool podesercomplementado { get; set; }
        public bool gerarprorataaocriarretirada { get; set; }
        public bool emitefaturalocacaoautomaticamente { get; set; }
        public bool utilizaformato_contratomesano { get; set; }
        public string categoriaareanegocio { get; set; }
        public bool informa_familia { get; set; }
        public bool usa_projeto { get; set; }
        public bool usa_aditivo { get; set; }
        public bool usa_entrega_parcial { get; set; }
        public bool usa_complemento { get; set; }
        public int? layout_impressao { get; set; }
        public int? layout_impressao_resumida { get; set; }
        public bool? gerar_titulo_periodo { get; set; }
        public bool? gerar_itens_nao_recorrentes { get; set; }
        public bool configurar_item_como_variavel { get; set; }
        public bool calcular_frete_retirada { get; set; }
        public string rateiopadraofrete { get; set; }
        public bool usa_modalidadedepagamento_texto { get; set; }
        public bool usa_gestaoavaria { get; set; }
        public string codigoservico { get; set; }
        public string rateiopadraoavaria { get; set; }
        public int? layout_impressao_af { get; set; }
        public bool usa_itemmontagem { get; set; }
        public string rateioitemmontagem { get; set; }
        public bool usa_inicioreferencia { get; set; }
        public int diainicioreferencia { get; set; }
        public bool usatipovalor { get; set; }
        public bool usafreteporitem { get; set; }
        public FormaAutorizacao formaautorizacao { get; set; }
        public bool usamodelocontrato { get; set; }
        public bool usarecorrenciapropriaitenscontrato { get; set; }
        public bool usacobrancaminima { get; set; }
        public bool usatrocaprestador { get; set; }
        public bool usa_transf_equipamento { get; set; }
        public bool estabelecimento_responsavel_financeiro { get; set; }
        public bool cobranca_integral { get; set; }
        public int? layout_impressao_folha_rosto { get; set; }
        /// <summary>
        /// Only these two properties have explicit defaults. A payload built without setting them
        /// sends false for venda_de_ativos and true for permite_desprocessar_pedido_faturado, while
        /// the other bools send false and the nullable ones send null.
        /// </summary>
        public bool? venda_de_ativos { get; set; } = false;
        public bool permite_desprocessar_pedido_faturado { get; set; } = true;
    }

    /// <summary>
    /// Each method builds the matching payload from the entity and runs it through its own
    /// APIController, which the using block disposes. No permission check is made before any of
    /// these calls.
    /// </summary>
    public class AreaNegocioEstadoController : YodaController<AreaNegocioEstadoEntity>
    {
        public APIResultSet Insert(AreaNegocioEstadoEntity a_entity)
        {
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioEstadoNovoAPI());
            }
        }
        public APIResultSet Update(AreaNegocioEstadoEntity a_entity)
        {
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioEstadoAlterarAPI());
            }
        }
        public APIResultSet Delete(AreaNegocioEstadoEntity a_entity)
        {
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioEstadoExcluirAPI());
            }
        }
    }

    /// <summary>
    /// Saves business areas through the API and builds the command lines that drive the external
    /// CRM executable.
    /// </summary>
    public class AreaNegocioController : YodaController<AreaNegocioEntity>
    {
        public APIResultSet Insert(AreaNegocioEntity a_entity)
        {
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioNovoAPI());
            }
        }

        public APIResultSet Update(AreaNegocioEntity a_entity)
        {
            var _AcessoPerfilUsuarioController = new AcessoPerfilUsuarioController();
            // Update, unlike Insert and Delete, first checks whether the current user may change
            // the business type under the orders module. If not, the API is never called and the
            // standard edit-denied result is returned instead.
            var _temPermissao  = _AcessoPerfilUsuarioController.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.AlterarTipoNegocio);
            if (!_temPermissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioAlterarAPI());
            }
        }
        public APIResultSet Delete(AreaNegocioEntity a_entity)
        {
            using (APIController @_APIController = new APIController())
            {
                return @_APIController.ExecuteAPI(a_entity.ParserToAreaNegocioExcluirAPI());
            }
        }

        /// <summary>
        /// Starts from the default CRM tokens, then appends a 0 and the layout when the layout is
        /// above zero. A null layout compares as false, so nothing is added; for example, layout 3
        /// adds " 0 3". For the AF module the item list is appended last, and a null list leaves
        /// only a trailing space.
        /// </summary>
        public void VisualizarPropostaCRM(ModulosIntegracao a_modulo, Guid a_id, int? a_layout = null, string itens_af = default(string))
        {
            var _parametros = GetParametrosPadroesCRM(a_modulo, a_id);
            if(a_layout > 0)
            {
                _parametros += " " + 0 + " " + a_layout;
            }
            if (ModulosIntegracao.AF == a_modulo) {
                _parametros += " " + itens_af;
            }
            ChamadaCRM(_parametros, AcaoIntegracaoCRM.Visualizar);
        }

        public void EnviarEmailCRM(ModulosIntegracao a_modulo, Guid a_id, Email email)
        {
            var _parametros = GetParametrosPadroesCRM(a_modulo, a_id);
            // Each of the three texts is escaped and wrapped in double quotes, so spaces inside
            // the recipients, subject or message stay within one argument. For this action
            // ChamadaCRM waits for the process and reports success from its exit code.
            _parametros += " " + 2 + " \"" + EscaparArgumento(email.destinatarios) + "\" \"" + EscaparArgumento(email.assunto) 
                + "\" \"" + EscaparArgumento(email.mensagem) + "\"";
            ChamadaCRM(_parametros, AcaoIntegracaoCRM.EnviarEmail);
        }

        /// <summary>
        /// No id is passed, so the default tokens carry Guid.Empty. The layout is inserted unquoted
        /// between a 1 and a trailing 1.
        /// </summary>
        public void EditarPropostaCRM(ModulosIntegracao a_modulo, string a_layout)
        {
            var _parametros = GetParametrosPadroesCRM(a_modulo);
            _parametros += " " + 1 + " " + a_layout + " " + 1;
            ChamadaCRM(_parametros, AcaoIntegracaoCRM.Editar);
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted Windows command-line argument. Each quote
        /// gets a backslash and the backslashes just before it are doubled, so a"b becomes a\"b and
        /// a\"b becomes a\\\"b. Trailing backslashes are doubled too, so C:\dir\ becomes C:\dir\\
        /// and cannot escape the closing quote the caller adds. Null or empty input is returned
        /// unchanged, and a null then concatenates as nothing between the quotes.
        /// </summary>
        private static string EscaparArgumento(string valor)
        {
            if (string.IsNullOrEmpty(valor))
            {
                return valor;
            }
            var _valor = Regex.Replace(valor, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(_valor, @"(\\+)$", @"$1$1");
        }

        private static void ChamadaCRM(string parametros, AcaoIntegracaoCRM a_acao)
        {
            var _SessionEntidadeEmpresarialEntity = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
            if (_SessionEntidadeEmpresarialEntity != null)
            {
                // The GRUPO=<id> token is appended only when a business entity is current in the
                // session. Without one, the argument list ends at the action tokens.
                parametros += " " + "GRUPO" + "=" + _SessionEntidadeEmpresarialEntity.id;
            }
            var _ConfiguracoesController = new ConfiguracoesController();
            // The installation path and the CRM enum description are concatenated directly, with
            // no separator added between them.
            var _path = _ConfiguracoesController.RetornaPathInstalacao() + Enumerations.GetEnumDescription(ApplicationTypeExe.CRM);
            string mensagem;
            switch (a_acao)
            {
                case AcaoIntegracaoCRM.Visualizar:
                case AcaoIntegracaoCRM.Editar:
                    mensagem = "Carregando...";
                    break;
                case AcaoIntegracaoCRM.EnviarEmail:
                    mensagem = "Enviando email...";
                    break;
                default:
                    mensagem = "Carregando...";
                    break;
            }
            // The loading form is created for every action but shown only for email, where the
            // method blocks until the CRM process ends.
            Carregando _Carregando = new Carregando(mensagem);
            if (a_acao == AcaoIntegracaoCRM.EnviarEmail) {
                _Carregando.Show();
            }
            var _process = Process.Start(_path, parametros);
            // Only the email action blocks. It waits for the process to exit, closes the loading
            // form, and treats exit code 0 as success and any other code as failure. View and edit
            // return as soon as the process has started.
            switch (a_acao)
            {
                case AcaoIntegracaoCRM.EnviarEmail:
                    _process.WaitForExit();
                    _Carregando.Close();
                    var _exitCode = _process.ExitCode;
                    if (_exitCode == 0)
                    {
                        GUI.InfoMessage("Email enviado com sucesso.");
                    }
                    else
                    {
                        GUI.ErrorMessage("Não foi possível enviar o email. Confira a configuração de email ou internet.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the leading tokens in this order: module description, session user code, decoded
        /// connection password, database name and record id. A null or Guid.Empty id is written as
        /// Guid.Empty.ToString(), so the CRM program always receives five leading tokens.
        /// </summary>
        private static string GetParametrosPadroesCRM(ModulosIntegracao a_modulo, Guid? a_id = null)
        {
            var _parametros = Enumerations.GetEnumDescription(a_modulo) + " " +
                     SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " " +
                MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password) + " " +
                SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " +
                (a_id == null || a_id == Guid.Empty ? Guid.Empty.ToString() : a_id.ToString());
            return _parametros;
        }
    }

    /// <summary>
    /// Maps the states of a business area to the crm.negociosoperacoesestados table. Views sort by
    /// ordem by default, or by nome with ordem breaking ties.
    /// </summary>
    [Table("negociosoperacoesestados", Schema = "crm")]
    [YodaViewOrderBy("Por Ordem", new[] { "ordem" }, Default = true)]
    [YodaViewOrderBy("Por Nome", new[] { "nome", "ordem" })]
    public class AreaNegocioEstadoEntity : YodaEntity
    {
        [Key]
        public Guid negociooperacaoestado { get; set; }

        public Guid negociooperacao { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        [YodaViewDisplay("Ordem")]
        [YodaViewFiltered("")]
        public int ordem { get; set; }

        [YodaViewDisplay("Tipo")]
        [YodaViewFiltered("")]
        public TipoEstadoNegocio tipo { get; set; }

        public TipoDocumentoNegocio tipodocumento { get; set; }
        
        public decimal percentualconclusao { get; set; }

        // New states start with the Sequencia type; other fields keep their type defaults, such as
        // 0 for ordem and percentualconclusao.
        public AreaNegocioEstadoEntity()
        {
            tipo = TipoEstadoNegocio.Sequencia;
        }

        // Copies every field into the create payload, turning Guids into strings and enums into
        // their int values. The percentage is cast to int before returning to decimal, which drops
        // the fraction toward zero, so 37.9 is sent as 37.
        public AreaNegocioEstadoNovoAPI ParserToAreaNegocioEstadoNovoAPI()
        {
            var _AreaNegocioEstadoNovoAPI = new AreaNegocioEstadoNovoAPI();
            _AreaNegocioEstadoNovoAPI.negociooperacaoestado = this.negociooperacaoestado.ToString();
            _AreaNegocioEstadoNovoAPI.negociooperacao = this.negociooperacao.ToString();
            _AreaNegocioEstadoNovoAPI.nome = this.nome;
            _AreaNegocioEstadoNovoAPI.ordem = this.ordem;
            _AreaNegocioEstadoNovoAPI.tipo = (int)this.tipo;
            _AreaNegocioEstadoNovoAPI.tipodocumento = (int)this.tipodocumento;
            _AreaNegocioEstadoNovoAPI.percentualconclusao = (decimal)(int)this.percentualconclusao;
            return _AreaNegocioEstadoNovoAPI;
        }

        // Uses the same mapping as the create payload, for the update call. A field added to the
        // entity has to be copied in both methods to reach the API.
        public AreaNegocioEstadoAlterarAPI ParserToAreaNegocioEstadoAlterarAPI()
        {
            var _AreaNegocioEstadoNovoAPI = new AreaNegocioEstadoAlterarAPI();
            _AreaNegocioEstadoNovoAPI.negociooperacaoestado = this.negociooperacaoestado.ToString();
            _AreaNegocioEstadoNovoAPI.negociooperacao = this.negociooperacao.ToString();
            _AreaNegocioEstadoNovoAPI.nome = this.nome;
            _AreaNegocioEstadoNovoAPI.ordem = this.ordem;
            _AreaNegocioEstadoNovoAPI.tipo = (int)this.tipo;
            _AreaNegocioEstadoNovoAPI.tipodocumento = (int)this.tipodocumento;
            _AreaNegocioEstadoNovoAPI.percentualconclusao = (decimal)(int)this.percentualconclusao;
            return _AreaNegocioEstadoNovoAPI;
        }

        // Deletion sends only the state key; every other payload field is left unset.
        public AreaNegocioEstadoExcluirAPI ParserToAreaNegocioEstadoExcluirAPI()
        {
            var _AreaNegocioEstadoNovoAPI = new AreaNegocioEstadoExcluirAPI();
            _AreaNegocioEstadoNovoAPI.negociooperacaoestado = this.negociooperacaoestado.ToString();
            return _AreaNegocioEstadoNovoAPI;
        }
    }
}
