/*
 * Maps a service order row from the servicos.vw_ordensservicos_locacao_v2 view, along with its
 * lookup relations and grid display settings. It also converts the order into the request objects
 * used to create, change, delete, close, invoice and reschedule it. Raw key columns such as
 * estabelecimento_id, cliente_id and negocio_id sit beside navigation properties bound to them
 * through ForeignKey, so both the id and the joined record are available. The close and DANFE
 * conversions also read the current user from the database session singleton, so a session must be
 * open when they run. Endereco is not read from the view; conversions send whatever address the
 * caller has put there, or the empty one the constructor creates.
 */
using Dalnovio.Common.Database;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Grid sort options: number descending is the default, and the two date options sort
    /// data_criacao in opposite directions. Rows are grouped per establishment through
    /// estabelecimento_id.
    /// </summary>
    [YodaViewOrderByAttribute("Por Número", new string[] { "numero" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [YodaViewOrderByAttribute("Por Data (Desc)", new string[] { "data_criacao" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = false)]
    [YodaViewOrderByAttribute("Por Data (Asc)", new string[] { "data_criacao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = false)]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento_id")]
    [Table("vw_ordensservicos_locacao_v2", Schema = "servicos")]
    public class OrdemServicoEntity : YodaBaseEntity
    {
        [Key]
        public Guid ordemservico { get; set; }
        // Bound to estabelecimento_id; the grid shows the establishment's codigo.
        [ForeignKey("estabelecimento_id")]
        [YodaViewForeignKeyDisplayAttribute("Estabelecimento", "codigo")]
        public virtual EstabelecimentoLeanEntity Estabelecimento { get; set; }
        // Left join because estabelecimentosolicitante is nullable, so orders without a requesting
        // establishment still appear in the grid.
        [ForeignKey("estabelecimentosolicitante")]
        [YodaViewForeignKeyDisplayAttribute("Estabel. Solic.", "codigo")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual EstabelecimentoLeanEntity EstabelecimentoSolicitante { get; set; }
        // Stored as text but displayed and filtered as an integer.
        [YodaViewDisplay("Número", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string numero { get; set; }
        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        [YodaViewFiltered("")]
        public DateTime data_criacao { get; set; }
        // Enum value tested by IsConcluida and sent as an int by the conversions;
        // situacao_descricao holds the text shown in the grid.
        public SituacaoOrdemServico situacao { get; set; }
        [YodaViewDisplay("Situação")]
        [YodaViewFiltered("")]
        public string situacao_descricao { get; set; }
        // Read by CodigoViagem, which shows "Sem viagem" when this is null.
        public string codigos_viagens { get; set; }
        [YodaViewDisplay("Categoria")]
        [YodaViewFiltered("")]
        public string os_categoria_descricao { get; set; }
        public Guid? ordemservicovinculada { get; set; }
        public Guid estabelecimento_id { get; set; }
        public Guid? estabelecimentosolicitante { get; set; }
        public Guid cliente_id { get; set; }
        public Guid? id_operacao { get; set; }
        public OrigemOrdemServico origem { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Contrato")]
        public string contrato_codigo { get; set; }

        public string observacao { get; set; }
        public Guid tipoordemservico_id { get; set; }
        public Guid? operacaoordemservico_id { get; set; }
        public Guid? negocio_id { get; set; }
        public Guid? os_categoria { get; set; }
        public Negocio.Periodo periodo { get; set; }
        public Guid? pessoafisica { get; set; }
        public Guid? contrato { get; set; }
        public decimal frete { get; set; }
        public bool endereco_confirmado { get; set; }
        public bool os_virtual { get; set; }
        public DateTime inicio_fim_cobranca { get; set; }
        public Guid? id_tabela_preco_de_entrega { get; set; }
        public bool troca_manutencao { get; set; }
        public bool gera_avaria { get; set; }

        // Left join keeps orders even when no matching client row exists; pessoa and cnpj are
        // retrieved alongside the displayed name.
        [ForeignKey("cliente_id")]
        [YodaViewForeignKeyDisplayAttribute("Cliente - Nome", "nome")]
        [YodaViewForeignKeyRetriveAttribute("pessoa")]
        [YodaViewForeignKeyRetriveAttribute("cnpj")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual Participante.ClienteSimpleEntity Cliente { get; set; }
        [ForeignKey("tipoordemservico_id")]
        public virtual OperacaoOrdemServico.TipoOrdemServicoEntity TipoOrdemServico { get; set; }
        [ForeignKey("operacaoordemservico_id")]
        public virtual OperacaoOrdemServico.OperacaoOrdemServicoEntity OperacaoOrdemServico { get; set; }
        [ForeignKey("negocio_id")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual Negocio.NegocioEntity Negocio { get; set; }
        // Not loaded from the view. The constructor creates an empty instance so the conversions
        // that call ParserToEnderecoAPI or read endereco do not meet a null, unless a caller sets
        // it to null.
        [NotMapped]
        public EnderecoEntity Endereco { get; set; }
        [ForeignKey("os_categoria")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual OrdemServicoCategoriaEntity OrdemServicoCategoria { get; set; }
        [ForeignKey("pessoafisica")]
        [YodaViewForeignKeyDisplayAttribute("Paciente - Nome", "nome")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual PessoaFisica.PessoaFisicaEntity Paciente { get; set; }
        [ForeignKey("id_operacao")]
        [YodaViewForeignKeyDisplayAttribute("Tipo de Negócio", "codigo")]
        [YodaViewJoinType(JoinType = Framework.Yoda.YodaJoinType.Left)]
        public virtual AreaNegocio.AreaNegocioEntity AreaNegocio { get; set; }

        [YodaViewDisplay("Transporte")]
        [YodaViewFiltered("")]
        public string status_faturamento { get; set; }

        // Uses Math.Round's default banker's rounding, so 10.125 shows as 10.12 and 10.135 as
        // 10.14. The conversions send the unrounded frete.
        [NotMapped()]
        [YodaViewDisplay("Frete")]
        public decimal ValorFrete { get { return Math.Round(frete, 2); } }

        [NotMapped()]
        [YodaViewDisplay("Viagem")]
        public string CodigoViagem { get { return codigos_viagens ?? "Sem viagem"; } }

        [YodaViewDisplay("Número CTe")]
        public string numero_cte { get; set; }
        [YodaViewDisplay("Situação CTe")]
        public string situacao_cte { get; set; }

        // Defaults for a new order: both dates are today's date with no time part, freight is
        // zero, and the order is neither address-confirmed nor virtual.
        public OrdemServicoEntity()
        {
            Endereco = new EnderecoEntity();
            data_criacao = DateTime.Today;
            inicio_fim_cobranca = DateTime.Today;
            frete = 0;
            endereco_confirmado = false;
            os_virtual = false;
        }

        // Builds the creation request, turning Guids into strings and enums into ints. Nullable
        // ids such as negocio_id, operacaoordemservico_id, os_categoria and contrato become an
        // empty string when null rather than throwing, because Nullable<T>.ToString returns empty
        // when there is no value.
        public OrdemServicoNovoAPI ParserToOrdemServicoNovoAPI()
        {
            var ora = new OrdemServicoNovoAPI();
            ora.ordemservico = this.ordemservico.ToString();
            ora.data = this.data_criacao;
            ora.situacao = (int)this.situacao;
            ora.id_tipo = this.tipoordemservico_id.ToString();
            ora.origem = (int)this.origem;
            ora.id_estabelecimento = this.estabelecimento_id.ToString();
            ora.id_cliente = this.cliente_id.ToString();
            ora.observacao = this.observacao;
            ora.endereco = this.Endereco.ParserToEnderecoAPI();
            ora.id_negocio = this.negocio_id.ToString();
            ora.id_operacao = this.operacaoordemservico_id.ToString();
            ora.os_categoria = this.os_categoria.ToString();
            ora.periodo = this.periodo;
            ora.frete = this.frete;
            ora.inicio_fim_cobranca = this.inicio_fim_cobranca;
            ora.endereco_confirmado = this.endereco_confirmado;
            ora.os_virtual = this.os_virtual;
            ora.contrato_id = this.contrato.ToString();
            ora.troca_manutencao = this.troca_manutencao;
            ora.gera_avaria = this.gera_avaria;
            return ora;
        }

        // Same mapping as the creation request, with two differences. origem is fixed at 10
        // regardless of the entity's origem field, and troca_manutencao and gera_avaria are not
        // copied.
        public OrdemServicoRaAPI ParserToOrdemServicoRaAPI()
        {
            var ora = new OrdemServicoRaAPI();
            ora.ordemservico = this.ordemservico.ToString();
            ora.data = this.data_criacao;
            ora.situacao = (int)this.situacao;
            ora.id_tipo = this.tipoordemservico_id.ToString();
            ora.origem = 10;
            ora.id_estabelecimento = this.estabelecimento_id.ToString();
            ora.id_cliente = this.cliente_id.ToString();
            ora.observacao = this.observacao;
            ora.endereco = this.Endereco.ParserToEnderecoAPI();
            ora.id_negocio = this.negocio_id.ToString();
            ora.id_operacao = this.operacaoordemservico_id.ToString();
            ora.os_categoria = this.os_categoria.ToString();
            ora.periodo = this.periodo;
            ora.frete = this.frete;
            ora.inicio_fim_cobranca = this.inicio_fim_cobranca;
            ora.endereco_confirmado = this.endereco_confirmado;
            ora.os_virtual = this.os_virtual;
            ora.contrato_id = this.contrato.ToString();
            return ora;
        }

        // Change request: unlike the creation request it does not send origem, endereco_confirmado
        // or contrato_id, so those keep the request object's own defaults.
        public OrdemServicoAlterarAPI ParserToOrdemServicoAlterarAPI()
        {
            var ora = new OrdemServicoAlterarAPI();
            ora.ordemservico = this.ordemservico.ToString();
            ora.data = this.data_criacao;
            ora.situacao = (int)this.situacao;
            ora.id_tipo = this.tipoordemservico_id.ToString();
            ora.id_estabelecimento = this.estabelecimento_id.ToString();
            ora.id_cliente = this.cliente_id.ToString();
            ora.observacao = this.observacao;
            ora.endereco = this.Endereco.ParserToEnderecoAPI();
            ora.id_negocio = this.negocio_id.ToString();
            ora.id_operacao = this.operacaoordemservico_id.ToString();
            ora.os_categoria = this.os_categoria.ToString();
            ora.periodo = this.periodo;
            ora.frete = this.frete;
            ora.inicio_fim_cobranca = this.inicio_fim_cobranca;
            ora.os_virtual = this.os_virtual;
            ora.troca_manutencao = this.troca_manutencao;
            ora.gera_avaria = this.gera_avaria;
            return ora;
        }

        // Deletion needs only the order key, sent as text.
        public OrdemServicoExcluirAPI ParserToOrdemServicoExcluirAPI()
        {
            var ora = new OrdemServicoExcluirAPI();
            ora.ordemservico = this.ordemservico.ToString();
            return ora;
        }

        // When no early return is supplied, an empty DevolucoesAntecipadasNovoAPI is sent instead
        // of null. The user id comes from the current database session, which has to be available
        // when this runs.
        public OrdemServicoCloseAPI ParserToOrdemServicoCloseAPI(Contrato.DevolucoesAntecipadasEntity a_devolucao = null)
        {
            var ora = new OrdemServicoCloseAPI();
            ora.ordemservico = this.ordemservico;
            ora.devolucaoantecipada = a_devolucao != null ? a_devolucao.ParserToDevolucoesAntecipadasNovoAPI() : new Contrato.DevolucoesAntecipadasNovoAPI();
            ora.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            return ora;
        }

        // a_itensselecionados is passed through unchanged and a_invertido defaults to false. As
        // with closing, the user comes from the active session.
        public OrdemServicoGeraDanfeAPI ParserToOrdemServicoGeraDanfeAPI(String a_itensselecionados, Boolean a_invertido = false)
        {
            var ora = new OrdemServicoGeraDanfeAPI();
            ora.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            ora.ordemservico = this.ordemservico;
            ora.itens = a_itensselecionados;
            ora.invertido = a_invertido;
            return ora;
        }

        // Only the order key is sent, as a Guid rather than text.
        public OrdemServicoFaturarFreteComRPSAPI ParserToOrdemServicoFaturarFreteComRPSAPI()
        {
            var ora = new OrdemServicoFaturarFreteComRPSAPI();
            ora.ordemservico = this.ordemservico;
            return ora;
        }
        // Only the order key is sent, as text.
        public OrdemServicoReagendarAPI ParserToOrdemServicoReagendarAPI()
        {
            var ora = new OrdemServicoReagendarAPI();
            ora.ordemservico = this.ordemservico.ToString();
            return ora;
        }

        // Freight invoice: lancamento and emissao both take the creation date, and valor is the
        // unrounded frete. The delivery address comes from Endereco.endereco, and the service
        // description is a fixed text.
        public OrdemServicoFaturaFreteAPI ParserToOrdemServicoFaturaFreteAPI()
        {
            var ora = new OrdemServicoFaturaFreteAPI();
            ora.numero = this.numero;
            ora.lancamento = this.data_criacao;
            ora.emissao = this.data_criacao;
            ora.valor = this.frete;
            ora.id_estabelecimento = this.estabelecimento_id;
            ora.id_pessoa = this.cliente_id;
            ora.descricaoservicos = "Fatura de Locação de Frete";
            ora.df_endereco_entrega = this.Endereco.endereco;
            ora.id_negocio = this.negocio_id.ToString();
            ora.id_ordemservico = this.ordemservico;

            return ora;
        }

        // Only the order key is sent, as a Guid.
        public OrdemServicoDesfazerBaixaAPI ParserToOrdemServicoDesfazBaixaAPI()
        {
            var ora = new OrdemServicoDesfazerBaixaAPI();
            ora.id_ordemservico = this.ordemservico;
            return ora;
        }

        // Pairs the order key, under documento, with the given delivery price table item, both as
        // text.
        public Negocio.OrdemServicoFreteProdutoAPI ParserToOSAtualizaFreteProdutoAPI(Guid a_item_tabela_entrega)
        {
            var ora = new Negocio.OrdemServicoFreteProdutoAPI();
            ora.documento = ordemservico.ToString();
            ora.item_tabela_entrega = a_item_tabela_entrega.ToString();
            return ora;
        }

        // False when no category is loaded; otherwise the category's own check decides.
        public Boolean IsRetirada() => this.OrdemServicoCategoria != null && this.OrdemServicoCategoria.isRetirada();
        // Encerrada and Cancelada both count as concluded; every other situation does not.
        public Boolean IsConcluida() => situacao == SituacaoOrdemServico.Encerrada || situacao == SituacaoOrdemServico.Cancelada;
    }
}
