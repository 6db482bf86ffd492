/*
 * Manages proposal lines, their billing items, provider swaps, deal emails and proposal file
 * attachments for a deal ("negocio"). Reads go through YodaRepository queries. Writes build an API
 * object with the entity's ParserTo... method and run it through APIController.ExecuteAPI. Many
 * offer-line helpers walk the same chain: the line's id_documento_associado matches a proposal's
 * propostaopcao, that proposal's documento matches a deal, and the deal's id_operacao matches an
 * AreaNegocio's proposta_operacao. Offer-line inserts and updates must first pass a business-group
 * check run as a database function.
 */
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Produto;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Totals and writes for the billing items attached to a proposal option. The totals are summed
    /// in memory after joining with the billing item catalogue.
    /// </summary>
    public class PropostaItemFaturamentoController : YodaController<PropostaItemFaturamentoEntity>
    {

        /// <summary>
        /// These repositories hold no state between calls, because each method assigns a new
        /// instance before using it.
        /// </summary>
        private YodaRepository<PropostaItemFaturamentoEntity> PropostaItemFaturamentoRepository { get; set; }
        private YodaRepository<PropostaItemEntity> PropostaItemRepository { get; set; }
        private YodaRepository<PropostaEntity> PropostaRepository { get; set; }
        private YodaRepository<NegocioEntity> NegocioRepository { get; set; }
        /// <summary>
        /// Returns the sum of item_valor_total over the option's rows that point at a billing item
        /// whose geracobranca is 1. Example: rows of 100 (billable item) and 50 (item with
        /// geracobranca 0) give 100. A document with no matching rows gives 0.
        /// </summary>
        public decimal RecuperaValorTotalProposta(Guid id_documento)
        {

            decimal t_valor = 0;

            PropostaItemFaturamentoRepository = new YodaRepository<PropostaItemFaturamentoEntity>();
            // Rows with a null item_id are excluded here, so they can never count toward the
            // total.
            var List_1 = PropostaItemFaturamentoRepository.RetriveAll(x => x.id_documento == id_documento && x.item_id != null);


            // An inner join, so a row survives only if its item_id matches a billing item with
            // geracobranca 1. The catalogue key is wrapped in Guid? so that it compares with the
            // nullable item_id.
            var List_2 = List_1.Join(new YodaRepository<ItemFaturamentoEntity>().RetriveAll(x => x.geracobranca == 1),
                PropostaItemFaturamento => PropostaItemFaturamento.item_id,
                join_ItemFaturamento => new Guid?(join_ItemFaturamento.id),
                (PropostaItemFaturamento, join_ItemFaturamento) => PropostaItemFaturamento).ToList();

            List_2.ForEach(x =>
            {
                t_valor += x.item_valor_total;
            });

            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == id_documento);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

            return t_valor;

        }
        /// <summary>
        /// Same sum as RecuperaValorTotalProposta, but the catalogue is loaded without the
        /// geracobranca filter. A row is therefore dropped only when its item_id matches no billing
        /// item at all. Example: the rows of 100 and 50 above give 150.
        /// </summary>
        public decimal RecuperaValorProposta(Guid id_documento)
        {

            decimal t_valor = 0;

            PropostaItemFaturamentoRepository = new YodaRepository<PropostaItemFaturamentoEntity>();
            var List_1 = PropostaItemFaturamentoRepository.RetriveAll(x => x.id_documento == id_documento && x.item_id != null);


            var List_2 = List_1.Join(new YodaRepository<ItemFaturamentoEntity>().RetriveAll(),
                PropostaItemFaturamento => PropostaItemFaturamento.item_id,
                join_ItemFaturamento => new Guid?(join_ItemFaturamento.id),
                (PropostaItemFaturamento, join_ItemFaturamento) => PropostaItemFaturamento).ToList();

            List_2.ForEach(x =>
            {
                t_valor += x.item_valor_total;
            });

            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == id_documento);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

            return t_valor;

        }
        /// <summary>
        /// Sums the offer lines of every proposal option whose proposal has documento equal to
        /// id_documento, so it takes a deal document id rather than an option id.
        /// </summary>
        public decimal RecuperaValorTotalPropostaPorFamilia(Guid id_documento)
        {

            decimal t_valor = 0;

            PropostaItemRepository = new YodaRepository<PropostaItemEntity>();
            // Only lines of type Oferta count. The join links each line's id_documento_associado
            // to a proposal's propostaopcao, which keeps just the lines belonging to that
            // document's options.
            List<PropostaItemEntity> List_1 = PropostaItemRepository.RetriveAll(x => x.linha_tipo == TipoLinha.Oferta)
                .Join(new YodaRepository<PropostaEntity>().RetriveAll(x => x.documento == id_documento),
                propItem => propItem.id_documento_associado,
                join_proposta => join_proposta.propostaopcao,
                (propItem, join_proposta) => propItem).ToList();


            List_1.ForEach(x =>
            {
                // The discount is taken once per line, not per unit. Example: unit 10, quantity 3,
                // discount 5 adds 25.
                t_valor = t_valor + (x.object_valor_unitario * x.object_quantidade) - x.object_valor_desconto;
            });

            return t_valor;

        }


        /// <summary>
        /// Insert, Update and Delete each open an APIController in a using block, so it is disposed
        /// once ExecuteAPI returns.
        /// </summary>
        public APIResultSet Insert(PropostaItemFaturamentoEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemFaturamentoNovoAPI());
            }
        }

        public APIResultSet Update(PropostaItemFaturamentoEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemFaturamentoAlterarAPI());
            }
        }

        public APIResultSet Delete(PropostaItemFaturamentoEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemFaturamentoExcluirAPI());
            }
        }

    }
    /// <summary>
    /// Writes for chapter lines of a proposal. These lines share PropostaItemEntity with offer
    /// lines and differ only by linha_tipo.
    /// </summary>
    public class PropostaItemCapituloController : YodaController<PropostaItemEntity>
    {



        public APIResultSet Insert(PropostaItemEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                // The line type is forced to Capitulo before parsing, so callers need not set it.
                // Update does not force it, so an update keeps whatever linha_tipo the entity
                // carries.
                a_entity.linha_tipo = TipoLinha.Capitulo;
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemNovoAPI());
            }
        }
        public APIResultSet Update(PropostaItemEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemAlterarAPI());
            }


        }

        public APIResultSet Delete(PropostaItemEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemExcluirAPI());
            }
        }

    }
    /// <summary>
    /// Offer-line logic: price suggestions from price tables, discount spreading, lookups along the
    /// proposal to deal to business-area chain, and API writes guarded by the business-group check.
    /// </summary>
    public class PropostaItemOfertaController : YodaController<PropostaItemEntity>
    {
        YodaRepository<PropostaEntity> PropostaRepository { get; set; }
        YodaRepository<NegocioEntity> NegocioRepository { get; set; }
        YodaRepository<TabelaDePrecoItemEntity> TabelaDePrecoItemRepository { get; set; }
        YodaRepository<AreaNegocioEntity> AreaNegocioRepository { get; set; }

        /// <summary>
        /// Spreads the deal's desconto_total over its offer lines in proportion to each line's
        /// ValorTotal and saves every line through this class's Update. Example: lines of 600 and
        /// 400 with a discount of 50 get 30 and 20.
        /// </summary>
        public void ConcedeDesconto(NegocioEntity negocio)
        {
            YodaRepository<PropostaItemEntity> propostaItemRepository = new YodaRepository<PropostaItemEntity>();
            // Selects the offer lines of the deal's current proposal option,
            // negocio.Proposta.propostaopcao, so the Proposta navigation must be loaded on the
            // deal passed in.
            List<PropostaItemEntity> PropostasItem = propostaItemRepository.RetriveAll(x => x.id_documento_associado == negocio.Proposta.propostaopcao && x.linha_tipo == TipoLinha.Oferta);

            decimal valorTotalProposta = PropostasItem.Sum(x => x.ValorTotal);
            decimal propostaValorDesconto = (decimal)negocio.desconto_total;

            foreach (PropostaItemEntity propostaItem in PropostasItem)
            {
                decimal valorUnicoItem = propostaItem.ValorTotal;
                decimal percentualDesconto = (valorUnicoItem * 100) / valorTotalProposta;
                decimal valorDesconto = (propostaValorDesconto * percentualDesconto) / 100;

                // Each share is rounded to 2 places separately, so the shares can miss the total
                // by cents. Example: three equal lines sharing 10 get 3.33 each, which adds up to
                // 9.99.
                propostaItem.object_valor_desconto = Math.Round(valorDesconto,2);
                APIResultSet t_resultado = this.Update(propostaItem);
                // The first ERRO result throws and ends the loop. Lines already updated keep their
                // new discount.
                if (t_resultado != null && t_resultado.Codigo == "ERRO")
                    throw new InvalidOperationException(t_resultado.Mensagem);
            }
        }

        /// <summary>
        /// Finds an offer line by its documentoitem id.
        /// </summary>
        public PropostaItemEntity RetPropostaItem(Guid item)
        {
            YodaRepository<PropostaItemEntity> propostaItemRepository = new YodaRepository<PropostaItemEntity>();            
            PropostaItemEntity propostaItem = propostaItemRepository.RetriveOne(x => x.documentoitem == item);
            
            return propostaItem;
        }

        /// <summary>
        /// Follows the chain from the line to its proposal, deal and business area, and returns
        /// that area's informa_familia flag.
        /// </summary>
        public bool InformaFamilia(PropostaItemEntity a_entity)
        {
            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();
            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>();

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);
            var area = AreaNegocioRepository.RetriveOne(x => x.proposta_operacao == Negocio.id_operacao);
            
            return area.informa_familia;
        }

        /// <summary>
        /// Same chain as InformaFamilia, but it returns the whole AreaNegocioEntity.
        /// </summary>
        public AreaNegocioEntity RetAreaNegocio(PropostaItemEntity a_entity){
            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();
            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>();

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);
            var area = AreaNegocioRepository.RetriveOne(x => x.proposta_operacao == Negocio.id_operacao);

            return area;
        }

        /// <summary>
        /// Stops the chain at the deal, and is used by ValidarItemDoGrupo to get the establishment.
        /// </summary>
        public NegocioEntity RetNegocio(PropostaItemEntity a_entity)
        {
            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();
            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>();

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

            return Negocio;
        }

        /// <summary>
        /// A null category returns null without querying. Otherwise the catalogue entry is matched
        /// on categoriadeproduto.
        /// </summary>
        public CatalogoOfertaEntity RetCatalogoOferta(CategoriaProdutoEntity categoria){
            YodaRepository<CatalogoOfertaEntity> catalogoOfertaRepository = new YodaRepository<CatalogoOfertaEntity>();

            if (categoria == null)
                return null;
            else
                return catalogoOfertaRepository.RetriveOne(x => x.categoriadeproduto == categoria.categoriadeproduto);
        }

        /// <summary>
        /// Proposes a unit price only while the line's price is zero. In that case it uses the
        /// deal's price table entry for the offer (linha_object) and returns its valor_locacao. In
        /// every other case it returns the line's own price. Example: a line already at 12.5
        /// returns 12.5 with no query, and a zero-price line with no table entry returns 0.
        /// </summary>
        public decimal SugerePreco(PropostaItemEntity a_entity)
        {
            if (a_entity.object_valor_unitario == Decimal.Zero)
            {
                PropostaRepository = new YodaRepository<PropostaEntity>();
                NegocioRepository = new YodaRepository<NegocioEntity>();

                var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
                var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

                if (Negocio.id_tabela_de_preco.HasValue)
                {
                    TabelaDePrecoItemRepository = new YodaRepository<TabelaDePrecoItemEntity>();

                    var tabelaDePrecoItem = TabelaDePrecoItemRepository.RetriveOne(x => x.id_oferta == a_entity.linha_object && x.id_tabela_de_preco == Negocio.id_tabela_de_preco);

                    if (tabelaDePrecoItem != null)
                    {
                        return tabelaDePrecoItem.valor_locacao;
                    }
                }
            }

            return a_entity.object_valor_unitario;
        }

        /// <summary>
        /// Like SugerePreco, but the price comes from the deal's category price table, matched on
        /// the line's object_categoriaproduto. It returns a double, and it returns 0 whenever no
        /// table price applies, including when the line already has a price.
        /// </summary>
        public double SugerePrecoPorCategoria(PropostaItemEntity a_entity)
        {
            if (a_entity.object_valor_unitario == Decimal.Zero)
            {
                PropostaRepository = new YodaRepository<PropostaEntity>();
                NegocioRepository = new YodaRepository<NegocioEntity>();

                var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
                var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

                if (Negocio.id_tabeladepecocategoria.HasValue)
                {
                    var repository = new YodaRepository<TabelaDePrecoCategoriaItemEntity>();

                    TabelaDePrecoCategoriaItemEntity tabelaDePrecoCategoriaItem = repository.RetriveOne(
                        x => x.id_tabeladeprecocategoria == Negocio.id_tabeladepecocategoria && 
                            x.id_categoriaproduto == a_entity.object_categoriaproduto);

                    if (tabelaDePrecoCategoriaItem != null)
                    {
                        return tabelaDePrecoCategoriaItem.valor;
                    }
                }
            }

            return 0;

        }

        /// <summary>
        /// Prices a line from the deal's price table entry for the contract item's itemfaturamento,
        /// whatever the line's current price is. Any exception is caught, so 0 stands for no table,
        /// no entry, or a failed lookup alike.
        /// </summary>
        public decimal SugerePrecoItemComplementado(PropostaItemEntity a_entity, ItemContratoEntity itemcontrato)
        {
            try
            {
                PropostaRepository = new YodaRepository<PropostaEntity>();
                NegocioRepository = new YodaRepository<NegocioEntity>();

                var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
                var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);

                if (Negocio.id_tabela_de_preco.HasValue)
                {
                    TabelaDePrecoItemRepository = new YodaRepository<TabelaDePrecoItemEntity>();

                    var tabelaDePrecoItem = TabelaDePrecoItemRepository.RetriveOne(x => x.id_item_de_faturamento == itemcontrato.itemfaturamento && x.id_tabela_de_preco == Negocio.id_tabela_de_preco);

                    if (tabelaDePrecoItem != null)
                    {
                        return tabelaDePrecoItem.valor_locacao;
                    }
                    else 
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Reports the business area's complementacontrato and podesercomplementado flags through
        /// the out parameters. Both stay false when no deal or area is found.
        /// </summary>
        public void UtilizaComplementoContrato(PropostaItemEntity a_entity, out bool UtilizaComplemento, out bool PodeSerComplementado)
        {
            PropostaRepository = new YodaRepository<PropostaEntity>();
            NegocioRepository = new YodaRepository<NegocioEntity>();
            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>();

            UtilizaComplemento = false;
            PodeSerComplementado = false;

            var Proposta = PropostaRepository.RetriveOne(x => x.propostaopcao == a_entity.id_documento_associado);
            var Negocio = NegocioRepository.RetriveOne(x => x.documento == Proposta.documento);
            if(Negocio != null)
            {
                var area = AreaNegocioRepository.RetriveOne(x => x.proposta_operacao == Negocio.id_operacao);
                if (area != null)
                {
                    UtilizaComplemento = area.complementacontrato;
                    PodeSerComplementado = area.podesercomplementado;
                }
            }
        }

        /// <summary>
        /// A null result means the line may proceed: either it passed, or the check does not apply.
        /// The check does not apply to non-offer lines, lines without an offer, or lines whose deal
        /// is not found. Only a failed check returns an ERRO result set.
        /// </summary>
        private API.APIResultSet ValidarItemDoGrupo(PropostaItemEntity a_entity)
        {
            if (a_entity.linha_tipo != TipoLinha.Oferta)
                return null;

            if (a_entity.linha_object == null || a_entity.linha_object == Guid.Empty)
                return null;

            var negocio = RetNegocio(a_entity);

            if (negocio == null)
                return null;

            // The connection comes from the shared DataBaseConnSingleton rather than from a
            // YodaRepository, because the check calls a database function directly.
            Dalnovio.Common.Database.IDataBaseConn _dao = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn();
            // Asks api_locate_servicocatalogo whether the offer id belongs to the catalogue of the
            // deal's establishment.
            string query = "select ns.api_locate_servicocatalogo('" + a_entity.linha_object.ToString() + "', '" + negocio.id_estabelecimento.ToString() + "')";
            var dbResult = _dao.OpenDynamicSQL(query);
            // The item counts as valid only if the result has a first row with a first column
            // whose value is not null. An empty result or a null value fails.
            var itemEhValido = dbResult.Count > 0 && dbResult[0].Count > 0 && dbResult[0][0].Item2 != null;

            if (!itemEhValido)
                return new API.APIResultSet() { Codigo = "ERRO", Mensagem = "O item informado não pertence ao grupo empresarial do pedido." };

            return null;
        }
        /// <summary>
        /// A failed group check is returned as is, and no API call is made.
        /// </summary>
        public API.APIResultSet Insert(PropostaItemEntity a_entity)
        {
            API.APIResultSet itemGrupoResult = ValidarItemDoGrupo(a_entity);
            if (itemGrupoResult != null)
                return itemGrupoResult;

            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemNovoAPI());
            }
        }

        /// <summary>
        /// Runs the same group check as Insert, which is why the discount updates made in
        /// ConcedeDesconto can also fail on it.
        /// </summary>
        public API.APIResultSet Update(PropostaItemEntity a_entity)
        {
            API.APIResultSet itemGrupoResult = ValidarItemDoGrupo(a_entity);
            if (itemGrupoResult != null)
                return itemGrupoResult;

            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemAlterarAPI());
            }
        }

        /// <summary>
        /// Deletion skips the group check and goes straight to the API.
        /// </summary>
        public API.APIResultSet Delete(PropostaItemEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToPropostaItemExcluirAPI());
            }
        }
    }
    /// <summary>
    /// Has no members of its own, so it relies entirely on YodaController behaviour for
    /// ResumoPedidoEntity.
    /// </summary>
    public class ResumoPedidoController : YodaController<ResumoPedidoEntity>
    {
    }
    /// <summary>
    /// Insert, Update and Delete for provider swaps all return the no-permission error without
    /// calling the API. Only the financial-responsible swap reaches the API.
    /// </summary>
    public class TrocaPrestadorController : YodaController<TrocaPrestadorEntity>
    {
        private const string semPermissao = "Usuário sem permissão";
        private const string codigoErro = "ERRO";
        
        /// <summary>
        /// Builds a new result set with code ERRO and the no-permission message on each call.
        /// </summary>
        private API.APIResultSet SemPermissaoUso()
        {
            API.APIResultSet Resultado = new API.APIResultSet();
            Resultado.Codigo = codigoErro;
            Resultado.Mensagem = semPermissao;
            return Resultado;

        }

    public AcessoPerfilUsuarioController AcessoController { get; private set; }

     public API.APIResultSet Insert(TrocaPrestadorEntity a_entity)
        {
            return SemPermissaoUso();
        }

        public API.APIResultSet Update(TrocaPrestadorEntity a_entity)
        {
            return SemPermissaoUso();
        }

        public API.APIResultSet Delete(TrocaPrestadorEntity a_entity)
        {
            return SemPermissaoUso();
        }

        /// <summary>
        /// Takes a deal rather than a TrocaPrestadorEntity, and sends the deal's parsed swap
        /// request to the API.
        /// </summary>
        public APIResultSet TrocaResponsavelFinanceiroProcessar(NegocioEntity a_entity)
        {
            using (APIController t_APIController = new APIController())
            {
                return t_APIController.ExecuteAPI(a_entity.ParserToTrocaResponsavelFinanceiroProcessarAPI());
            }
        }

    }

}
namespace Dalnovio.Feature.Negocio
{
    using Dalnovio.API;
    using Dalnovio.Framework.Yoda;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Deal email writes, each one building its API object from the entity and running it through a
    /// new APIController.
    /// </summary>
    internal class EmailNegocioController : YodaController<EmailNegocioEntity>
    {
        public APIResultSet Insert(EmailNegocioEntity entity)
        {
            APIController _APIController = new APIController();
            return _APIController.ExecuteAPI(entity.ParserToEmailNegocioNovoAPI());
        }

        public APIResultSet Update(EmailNegocioEntity entity)
        {
            APIController _APIController = new APIController();
            return _APIController.ExecuteAPI(entity.ParserToEmailNegocioAlterarAPI());
        }

        public APIResultSet Delete(EmailNegocioEntity entity)
        {
            APIController _APIController = new APIController();
            return _APIController.ExecuteAPI(entity.ParserToEmailNegocioExcluirAPI());
        }
    }


    /// <summary>
    /// Maps to table arquivos_propostas in schema locacoes, and holds a proposal file's name and
    /// raw bytes.
    /// </summary>
    [Table("arquivos_propostas", Schema = "locacoes")]
    public class ArquivoPropostaEntity : YodaEntity
    {
        [Key]
        public Guid arquivo_proposta_id { get; set; }

        public string nome_arquivo { get; set; }
        public byte[] dados { get; set; }

        /// <summary>
        /// Not a column, so it is never loaded from the table. The caller must set it before
        /// parsing, because both API objects carry it.
        /// </summary>
        [NotMapped]
        public Guid negocio_id { get; set; }

        /// <summary>
        /// Copies the deal id, file name and bytes into the create request. The file's own key is
        /// not sent.
        /// </summary>
        public ArquivoPropostaNovoAPI ParserToArquivoPropostaNovoAPI()
        {
            ArquivoPropostaNovoAPI _ArquivoPropostaNovoAPI = new ArquivoPropostaNovoAPI
            {
                negocio_id = negocio_id,
                nome_arquivo = nome_arquivo,
                dados = dados
            };

            return _ArquivoPropostaNovoAPI;
        }

        /// <summary>
        /// Sends only negocio_id, so the delete request is keyed by the deal and not by
        /// arquivo_proposta_id.
        /// </summary>
        public ArquivoPropostaExcluirAPI ParserToArquivoPropostaExcluirAPI()
        {
            ArquivoPropostaExcluirAPI _ArquivoPropostaExcluirAPI = new ArquivoPropostaExcluirAPI
            {
                negocio_id = negocio_id
            };

            return _ArquivoPropostaExcluirAPI;
        }



    }




}
