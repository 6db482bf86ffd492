/*
 * Maps a row of crm.negocios, with its foreign-key navigations and grid display attributes, and
 * copies it into the request objects for the Negocio, Encerramento and TrocaResponsavelFinanceiro
 * API calls. The constructor sets defaults that the parsers rely on: dates become today, nullable
 * flags become false, and Proposta and itenscontrato start empty. Each parser is a field-by-field
 * copy. Most of them also read the current user from the database session singleton. Proposta is
 * not mapped to a column, yet it supplies the addresses and the propostaopcao key used by the
 * process and unprocess payloads.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Entity Framework maps this class to the negocios table in the crm schema. The Yoda
    /// attributes name id_estabelecimento as the column for Estabelecimento grouping and set the
    /// default ordering to datadonegocio then numero, descending.
    /// </summary>
    [Table("negocios", Schema = "crm")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Data", new string[] { "datadonegocio", "numero" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class NegocioEntity : YodaBaseEntity
    {
        #region Atributos Locais
        // Primary key, sent as a string in the documento field of the deal, closing, delete and
        // freight payloads. The process-style payloads identify the deal through
        // Proposta.propostaopcao instead.
        [Key]
        public Guid documento { get; set; }
        public Guid? id_operacao { get; set; }
        // Optional contract key; the Contrato navigation uses it through a left join, so deals
        // without a contract still appear in the list.
        public Guid? id_contrato { get; set; }

        [YodaViewDisplay("Número", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string numero { get; set; }

        [YodaViewForeignKeyDisplay("Contrato", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_contrato")]
        public ContratoSimpleEntity Contrato { get; set; }

        public string descricao { get; set; }
        public DateTime dataemissao { get; set; }

        [YodaViewDisplay("Data de Início", DataType = YodaDataType.Date)]
        [YodaViewFiltered("")]
        public DateTime datadonegocio { get; set; }

        // Not nullable, so every deal has one establishment; this key drives the Estabelecimento
        // navigation and the grouping declared on the class.
        public Guid id_estabelecimento { get; set; }
        public Guid? id_cliente { get; set; }
        public Guid? id_tabela_de_preco {get; set; }
        public Guid? id_tabeladepecocategoria { get; set; }
        public Guid? estadofunil { get; set; }
        public Decimal valordonegocio { get; set; }
        public Decimal percentualdonegocio { get; set; }
        public Guid? pessoafisica { get; set; }
        // Defaults to Periodo.Integral. It is sent as periodoentrega in the deal payloads and as
        // periodoentrega_retirada or periodo in the closing payloads.
        public Periodo periodoentrega_retirada { get; set; }

        public String observacaodeentrega { get; set; }
        // Copied to datadeentrega in the deal payloads and to datadeentrega_retirada in the
        // closing and TrocaResponsavelFinanceiro payloads.
        public DateTime datadeentrega_retirada { get; set; }
        // Both closing parsers also send this amount, under the name valorderetirada.
        public Decimal valordeentrega { get; set; }
        public Boolean processa_primeira_renovacao { get; set; }
        public Guid? id_tabela_preco_de_entrega { get; set; }
        public TipoNegocio tiponegocio { get; set; }
        public Boolean processa_primeira_locacao { get; set; }
        // Nullable, but both deal parsers read .Value, which throws when it is null. The
        // constructor sets it to today, and the update parser first falls back to datadonegocio.
        public DateTime? datavencimento { get; set; }
        public Guid? formapagamentoprimeiralocacao { get; set; }
        public Guid? modelocontrato { get; set; }
        public Guid? documento_origem { get; set; }
        public DateTime? lastupdate { get; set; }
        public Boolean os_virtual { get; set; }
        public Guid? vendedor_id { get; set; }
        public DateTime? data_validade { get; set; }
        public Double? comissao_vendedor { get; set; }
        public Double? desconto_total { get; set; }
        public String complemento { get; set; }
        public Boolean? imprimir_produtos { get; set; }
        public Guid? projeto_id { get; set; }
        // Not stored in the table; only the unprocess payload reads it, so it has to be set on the
        // entity before that parser runs.
        [NotMapped]
        public Guid? motivocancelamento { get; set; }
        public Boolean aditivo { get; set; }
        public Boolean historico { get; set; }
        public string numero_contrato { get; set; }
        // This flag and gerar_titulo_periodo are sent as true only when they hold a value and that
        // value is true; null is sent as false.
        public Boolean? autorizacao_pendente { get; set; }
        public DateTime? prazo_minimo_devolucao { get; set; }
        public Guid? arquivo_proposta_id { get; set; }
        public Guid? imagem_complemento_id { get; set; }
        public Boolean? gerar_titulo_periodo { get; set; }
        public Boolean itens_variaveis { get; set; }
        // The creation payload copies this flag as is, but the update payload always sends false.
        public Boolean rascunho { get; set; }
        public string modalidadedepagamento_texto { get; set; }
        public Guid? estabelecimentosolicitante { get; set; }
        public TipoNegocioPedido? tiponegociopedido { get; set; }
        public Int32? diainicioreferencia { get; set; }
        public Boolean? freteunitario { get; set; }

        // Getter-only and assigned once in the constructor, so callers can add or remove ids but
        // cannot replace the list. The two contract-item process parsers join it with commas, so
        // ids A and B become "A,B".
        [NotMapped]
        public List<Guid> itenscontrato { get; }

        // Not stored; the constructor sets it to true.
        [NotMapped]
        public Boolean UtilizarTodosItensContrato { get; set; }
        public int? prazo_locacao { get; set; }
        [YodaViewDisplay("Nome da Obra")]
        public string nome_obra { get; set; }
        #endregion

        #region Entidades Extendidas
        // Funnel state keyed by estadofunil through a left join, shown by its nome in the Situação
        // column.
        [YodaViewForeignKeyDisplay("Situação", "nome")]
        [YodaViewJoinType(JoinType= YodaJoinType.Left)]
        [ForeignKey("estadofunil")]
        public virtual AreaNegocioEstadoEntity AreaNegocioEstado { get; set; }

        [YodaViewForeignKeyDisplay("Estabelec.", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_estabelecimento")]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }

        // A second establishment navigation, keyed by estabelecimentosolicitante and shown
        // separately from the owning establishment.
        [YodaViewForeignKeyDisplay("Estabel. Solic.", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("estabelecimentosolicitante")]
        public virtual EstabelecimentoEntity EstabelecimentoSolicitante { get; set; }

        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_cliente")]
        public virtual ClienteEntity Cliente { get; set; }

        [YodaViewForeignKeyDisplay("Vendedor", "nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("vendedor_id")]
        public virtual VendedorEntity Vendedor { get; set; }

        [YodaViewForeignKeyDisplay("Pessoa Física", "nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("pessoafisica")]
        public virtual PessoaFisicaEntity PessoaFisica { get; set; }

        // Keyed by id_operacao. The TrocaResponsavelFinanceiro parser sends id_operacao.Value as
        // tiponegocio, so that payload needs this key set.
        [YodaViewForeignKeyDisplay("Tipo de Negócio", "descricao")]
        [ForeignKey("id_operacao")]
        public virtual AreaNegocioEntity AreaNegocio { get; set; }

        // Retrieves both codigo and nome of the linked project through a left join on projeto_id,
        // without declaring a display column.
        [YodaViewForeignKeyRetrive("codigo")]
        [YodaViewForeignKeyRetrive("nome")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("projeto_id")]
        public virtual ProjetoEntity Projeto { get; set; }

        // Not stored. The parsers take the delivery address, the billing address and the
        // propostaopcao key from it, so it has to be filled before any parser that reads it.
        [NotMapped]
        public PropostaEntity Proposta { get; set; }

        [ForeignKey("formapagamentoprimeiralocacao")]
        public virtual FormaPagamentoEntity FormaPagamentoPrimeiraLocacao { get; set; }

        [ForeignKey("modelocontrato")]
        public virtual ModeloContratoEntity ModeloContrato { get; set; }

        [ForeignKey("arquivo_proposta_id")]
        public virtual ArquivoPropostaEntity ArquivoProposta { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_tabela_de_preco")]
        public virtual TabelaDePrecoEntity TabelaDePreco { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_tabela_preco_de_entrega")]
        public virtual TabelaPrecoDeEntregaEntity TabelaPrecoDeEntrega { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("id_tabeladepecocategoria")]
        public virtual TabelaDePrecoCategoriaEntity TabelaPrecoCategoria { get; set; }

        [ForeignKey("imagem_complemento_id")]
        public virtual ImagemComplementoEntity ImagemComplemento { get; set; }
        #endregion

        // Sets the defaults the parsers depend on. The date fields become today's local date at
        // midnight, the amounts become zero, the nullable flags become false instead of null, and
        // itenscontrato becomes an empty list with UtilizarTodosItensContrato set to true.
        public NegocioEntity()
        {
            datadonegocio = DateTime.Today;
            dataemissao = DateTime.Today;
            datadeentrega_retirada = DateTime.Today;
            datavencimento = DateTime.Today;
            // Creates an empty proposal, so Proposta itself is never null on a new entity.
            Proposta = new PropostaEntity();
            valordeentrega = Decimal.Zero;
            valordonegocio = Decimal.Zero;
            percentualdonegocio = Decimal.Zero;
            periodoentrega_retirada = Periodo.Integral;
            os_virtual = false;
            imprimir_produtos = false;
            aditivo = false;
            autorizacao_pendente = false;
            gerar_titulo_periodo = false;
            itenscontrato = new List<Guid>();
            itenscontrato.Clear();
            UtilizarTodosItensContrato = true;
        }

        #region Parsers
        // Builds the creation payload field by field. Nullable ids sent as strings go through
        // ToString, so a null id becomes an empty string, while id_tabela_de_preco, vendedor_id,
        // projeto_id, modelocontrato and the other price-table ids keep their Guid? type.
        public NegocioNovoAPI ParserToNegocioNovoAPI()
        {
            NegocioNovoAPI entity = new NegocioNovoAPI();
            entity.documento = documento.ToString();
            entity.id_operacao = id_operacao.ToString();
            entity.numero = numero;
            entity.numero_contrato = numero_contrato;
            entity.descricao = descricao;
            entity.dataemissao = dataemissao;
            entity.datadonegocio = datadonegocio;
            entity.id_estabelecimento = id_estabelecimento.ToString();
            entity.id_cliente = id_cliente.ToString();
            entity.estadofunil = estadofunil.ToString();
            entity.valordonegocio = valordonegocio;
            entity.percentualdonegocio = percentualdonegocio;
            entity.id_tabela_de_preco = id_tabela_de_preco;
            // The creator field gets the session user's Id as a string, while created_by below
            // gets the user's Codigo; both need an active session that has a user.
            entity.usuariocriador = DataBaseSessionSingleton.GetInstance().GetSession().User.Id.ToString();
            // The addresses come from the attached Proposta, not from fields of this entity.
            entity.enderecoentrega = Proposta.EnderecoEntrega.ParserToEnderecoAPI();
            entity.enderecocobranca = Proposta.EnderecoCobranca.ParserToEnderecoAPI();
            entity.pessoafisica = pessoafisica.ToString();
            entity.periodoentrega = periodoentrega_retirada;
            entity.observacaodeentrega = observacaodeentrega;
            entity.datadeentrega = datadeentrega_retirada;
            entity.valordeentrega = valordeentrega;
            entity.id_tabela_preco_de_entrega = id_tabela_preco_de_entrega;
            entity.processa_primeira_renovacao = processa_primeira_renovacao;
            entity.processa_primeira_locacao = processa_primeira_locacao;
            entity.diainicioreferencia = diainicioreferencia;
            entity.vendedor_id = vendedor_id;
            entity.data_validade = data_validade;
            entity.comissao_vendedor = comissao_vendedor;
            entity.desconto_total = desconto_total;
            entity.complemento = complemento;
            entity.imprimir_produtos = imprimir_produtos;
            entity.projeto_id = projeto_id;
            entity.id_contrato = id_contrato.ToString();
            entity.aditivo = aditivo;
            entity.id_tabeladepecocategoria = id_tabeladepecocategoria;

            // Client name and document are filled only when the Cliente navigation was loaded;
            // otherwise those payload fields keep their defaults.
            if (Cliente != null)
            {
                entity.cliente_companhia = Cliente.nome;
                entity.cliente_documento = Cliente.Documento;
            }

            // Throws when datavencimento is null, because no fallback runs in this parser as it
            // does in the update parser.
            entity.datavencimento = datavencimento.Value;
            entity.formapagamentoprimeiralocacao = formapagamentoprimeiralocacao.ToString();
            entity.modelocontrato = modelocontrato;
            // Stamped with the local time of the call, not with a value stored on the entity.
            entity.created_at = DateTime.Now;
            entity.created_by = DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo;
            entity.os_virtual = os_virtual;
            entity.autorizacao_pendente = autorizacao_pendente.HasValue && autorizacao_pendente.Value;
            entity.prazo_minimo_devolucao = prazo_minimo_devolucao;
            entity.gerar_titulo_periodo = gerar_titulo_periodo.HasValue && gerar_titulo_periodo.Value;
            entity.itens_variaveis = itens_variaveis;
            entity.rascunho = rascunho;
            entity.modalidadedepagamento_texto = modalidadedepagamento_texto;
            entity.estabelecimentosolicitante = estabelecimentosolicitante.ToString();
            entity.tiponegociopedido = tiponegociopedido;
            // A null freteunitario is sent as false.
            entity.freteunitario = freteunitario.GetValueOrDefault();
            entity.prazo_locacao = prazo_locacao;
            entity.nome_obra = nome_obra;
            return entity;
        }

        // Builds the update payload with nearly the same copy as the creation payload. It stamps
        // updated_at and updated_by instead of the creator fields, sends rascunho as false and
        // does not copy freteunitario.
        public NegocioAlterarAPI ParserToNegocioAlterarAPI()
        {
            NegocioAlterarAPI entity = new NegocioAlterarAPI();

            entity.documento = documento.ToString();
            entity.id_operacao = id_operacao.ToString();
            entity.numero = numero;
            entity.numero_contrato = numero_contrato;
            entity.descricao = descricao;
            entity.dataemissao = dataemissao;
            entity.datadonegocio = datadonegocio;
            entity.id_estabelecimento = id_estabelecimento.ToString();
            entity.id_cliente = id_cliente.ToString();
            entity.estadofunil = estadofunil.ToString();
            entity.valordonegocio = valordonegocio;
            entity.percentualdonegocio = percentualdonegocio;
            entity.id_tabela_de_preco = id_tabela_de_preco;
            entity.enderecoentrega = Proposta.EnderecoEntrega.ParserToEnderecoAPI();
            entity.enderecocobranca = Proposta.EnderecoCobranca.ParserToEnderecoAPI();
            entity.pessoafisica = pessoafisica.ToString();
            entity.periodoentrega = periodoentrega_retirada;
            entity.observacaodeentrega = observacaodeentrega;
            entity.datadeentrega = datadeentrega_retirada;
            entity.valordeentrega = valordeentrega;
            entity.id_tabela_preco_de_entrega = id_tabela_preco_de_entrega;
            entity.processa_primeira_renovacao = processa_primeira_renovacao;
            entity.processa_primeira_locacao = processa_primeira_locacao;
            entity.diainicioreferencia = diainicioreferencia;
            entity.vendedor_id = vendedor_id;
            entity.data_validade = data_validade;
            entity.comissao_vendedor = comissao_vendedor;
            entity.desconto_total = desconto_total;
            entity.complemento = complemento;
            entity.imprimir_produtos = imprimir_produtos;
            entity.projeto_id = projeto_id;
            entity.id_contrato = id_contrato.ToString();
            entity.aditivo = aditivo;
            entity.id_tabeladepecocategoria = id_tabeladepecocategoria;
            if (Cliente != null)
            {
                entity.cliente_companhia = Cliente.nome;
                entity.cliente_documento = Cliente.Documento;
            }

            // Side effect: when datavencimento is empty, it is filled on the entity itself with
            // datadonegocio. The .Value below then cannot throw, and the entity keeps that date
            // afterwards.
            if (!datavencimento.HasValue) datavencimento = datadonegocio;

            entity.datavencimento = datavencimento.Value;
            entity.formapagamentoprimeiralocacao = formapagamentoprimeiralocacao.ToString();
            entity.modelocontrato = modelocontrato;
            entity.updated_at = DateTime.Now;
            entity.updated_by = DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo;
            entity.os_virtual = os_virtual;
            entity.autorizacao_pendente = autorizacao_pendente.HasValue && autorizacao_pendente.Value;
            entity.prazo_minimo_devolucao = prazo_minimo_devolucao;
            entity.gerar_titulo_periodo = gerar_titulo_periodo.HasValue && gerar_titulo_periodo.Value;
            entity.itens_variaveis = itens_variaveis;

            // An update always sends the draft flag as false, whatever rascunho holds.
            entity.rascunho = false;
            entity.modalidadedepagamento_texto = modalidadedepagamento_texto;
            entity.estabelecimentosolicitante = estabelecimentosolicitante.ToString();
            entity.tiponegociopedido = tiponegociopedido;
            entity.prazo_locacao = prazo_locacao;
            entity.nome_obra = nome_obra;
            return entity;
        }

        // The delete payload carries only documento, as a string.
        public NegocioExcluirAPI ParserToNegocioExcluirAPI()
        {
            NegocioExcluirAPI entity = new NegocioExcluirAPI();
            entity.documento = documento.ToString();

            return entity;
        }

        // Pairs this deal's key with the given delivery price-table item id, both as strings.
        public NegocioAtualizaFreteProdutoAPI ParserToNegocioAtualizaFreteProdutoAPI(Guid a_item_tabela_entrega)
        {
            NegocioAtualizaFreteProdutoAPI entity = new NegocioAtualizaFreteProdutoAPI();
            entity.documento = documento.ToString();
            entity.item_tabela_entrega = a_item_tabela_entrega.ToString();

            return entity;
        }

        // Identifies the deal by the proposal option rather than by documento, and records the
        // session user's Id as a Guid.
        public NegocioProcessarAPI ParserToNegocioProcessarAPI()
        {
            NegocioProcessarAPI processarNegocio = new NegocioProcessarAPI();
            processarNegocio.a_proposta = Proposta.propostaopcao;
            processarNegocio.a_usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;

            return processarNegocio;
        }

        // Carries the same fields as the process payload plus motivocancelamento, which is not
        // loaded from the table and so must already be set on the entity.
        public NegocioDesprocessarAPI ParserToNegocioDesprocessarAPI()
        {
            NegocioDesprocessarAPI desprocessarNegocio = new NegocioDesprocessarAPI();
            desprocessarNegocio.proposta = Proposta.propostaopcao;
            desprocessarNegocio.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            desprocessarNegocio.motivocancelamento = motivocancelamento;

            return desprocessarNegocio;
        }

        // Closing creation payload: a subset of the deal fields, with valordeentrega sent as
        // valorderetirada and id_contrato kept as a Guid? instead of a string.
        public EncerramentoNovoAPI ParserToEncerramentoNovoAPI()
        {
            EncerramentoNovoAPI entity = new EncerramentoNovoAPI();

            entity.documento = documento.ToString();
            entity.id_operacao = id_operacao.ToString();
            entity.numero = numero;
            entity.descricao = descricao;
            entity.dataemissao = dataemissao;
            entity.datadonegocio = datadonegocio;
            entity.id_estabelecimento = id_estabelecimento.ToString();
            entity.id_cliente = id_cliente.ToString();
            entity.estadofunil = estadofunil.ToString();
            entity.usuariocriador = DataBaseSessionSingleton.GetInstance().GetSession().User.Id.ToString();
            entity.periodoentrega_retirada = periodoentrega_retirada;
            entity.datadeentrega_retirada = datadeentrega_retirada;
            entity.pessoafisica = pessoafisica.ToString();
            entity.valorderetirada = valordeentrega;
            entity.os_virtual = os_virtual;
            entity.id_contrato = id_contrato;

            return entity;
        }

        // Carries the same subset as the closing creation payload, minus numero, pessoafisica and
        // the creator, so no user is recorded.
        public EncerramentoAlterarAPI ParserToEncerramentoAlterarAPI()
        {
            EncerramentoAlterarAPI entity = new EncerramentoAlterarAPI();

            entity.documento = documento.ToString();
            entity.id_operacao = id_operacao.ToString();
            entity.descricao = descricao;
            entity.dataemissao = dataemissao;
            entity.datadonegocio = datadonegocio;
            entity.id_estabelecimento = id_estabelecimento.ToString();
            entity.id_cliente = id_cliente.ToString();
            entity.estadofunil = estadofunil.ToString();
            entity.periodoentrega_retirada = periodoentrega_retirada;
            entity.datadeentrega_retirada = datadeentrega_retirada;
            entity.valorderetirada = valordeentrega;
            entity.os_virtual = os_virtual;
            entity.id_contrato = id_contrato;
            return entity;
        }

        public EncerramentoExcluirAPI ParserToEncerramentoExcluirAPI()
        {
            EncerramentoExcluirAPI entity = new EncerramentoExcluirAPI();
            entity.documento = documento.ToString();

            return entity;
        }

        // The closing process and unprocess payloads carry only the proposal option and the
        // session user's Id, with no cancellation reason.
        public EncerramentoProcessarAPI ParserToEncerramentoProcessarAPI()
        {
            EncerramentoProcessarAPI processarEncerramento = new EncerramentoProcessarAPI();
            processarEncerramento.proposta = Proposta.propostaopcao;
            processarEncerramento.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            return processarEncerramento;
        }

        public EncerramentoDesprocessarAPI ParserToEncerramentoDesprocessarAPI()
        {
            EncerramentoDesprocessarAPI desprocessarEncerramento = new EncerramentoDesprocessarAPI();
            desprocessarEncerramento.proposta = Proposta.propostaopcao;
            desprocessarEncerramento.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            return desprocessarEncerramento;
        }


        // Sends the proposal option, both dates, the period, os_virtual and the chosen contract
        // items as one comma-separated string.
        public EncerramentoProcessarFromOriginalAPI ParserToEncerramentoProcessarFromOriginalAPI()
        {
            EncerramentoProcessarFromOriginalAPI processarEncerramento = new EncerramentoProcessarFromOriginalAPI();
            processarEncerramento.proposta = Proposta.propostaopcao;
            processarEncerramento.datadeentrega_retirada = datadeentrega_retirada;
            processarEncerramento.datadonegocio = datadonegocio;
            processarEncerramento.periodo = periodoentrega_retirada;
            processarEncerramento.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            processarEncerramento.os_virtual = os_virtual;
            processarEncerramento.itenscontrato = String.Join(",", itenscontrato);
            return processarEncerramento;
        }

        // Needs id_cliente and id_operacao to be set, since .Value throws on null. It sends
        // os_virtual as true whatever the entity's own flag says, and joins itenscontrato with
        // commas like the closing process payload.
        public TrocaResponsavelFinanceiroProcessarAPI ParserToTrocaResponsavelFinanceiroProcessarAPI()
        {
            TrocaResponsavelFinanceiroProcessarAPI processarTrocaResponsavelFinanceiro = new TrocaResponsavelFinanceiroProcessarAPI();
            processarTrocaResponsavelFinanceiro.proposta = Proposta.propostaopcao;
            processarTrocaResponsavelFinanceiro.datadeentrega_retirada = datadeentrega_retirada;
            processarTrocaResponsavelFinanceiro.datadonegocio = datadonegocio;
            processarTrocaResponsavelFinanceiro.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            processarTrocaResponsavelFinanceiro.cliente = this.id_cliente.Value;
            processarTrocaResponsavelFinanceiro.tiponegocio = this.id_operacao.Value;
            processarTrocaResponsavelFinanceiro.os_virtual = true;
            processarTrocaResponsavelFinanceiro.itenscontrato = String.Join(",", itenscontrato);
            return processarTrocaResponsavelFinanceiro;
        }
        #endregion
    }
}
