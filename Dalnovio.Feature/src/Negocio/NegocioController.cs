/*
 * Manages a sales order and its proposal: loading, suggesting price tables and addresses, copying,
 * and sending insert, update, process and unprocess requests to the API layer. Writes go through
 * APIController with payloads from the entity's ParserTo... methods, while reads use
 * YodaRepository lookups or raw SQL through the shared YodaSqlConstructorSingleton. Process runs
 * the item/group check first, saves a draft before processing and, on success, copies the order's
 * e-mails to its contract. CopiarNegocio chains Insert, a proposal lookup by the new documento,
 * address relinking and item copies, so the order of those steps matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Contrato;
using Npgsql;
using NpgsqlTypes;

namespace Dalnovio.Feature.Negocio
{
    public class NegocioController : YodaController<NegocioEntity>
    {
        /// <summary>
        /// Only this repository is created in the constructor; the others are assigned inside the
        /// methods that use them and hold null until then.
        /// </summary>
        private YodaRepository<PropostaEntity> PropostaRepository { get; set; }
        private YodaRepository<TabelaDePrecoEntity> TabelaDePrecoRepository { get; set; }
        private YodaRepository<TabelaPrecoDeEntregaEntity> TabelaDePrecoEntregaRepository { get; set; }
        private YodaRepository<AreaNegocioEntity> AreaNegocioRepository { get; set; }
        private YodaRepository<ProjetoEntity> ProjetoRepository { get; set; }
        private YodaRepository<EnderecoEntity> EnderecoRepository { get; set; }
        private YodaRepository<NaturezasItensModelosContratosEntity> NaturezasItensModelosContratosRepository { get; set; }

        public NegocioController()
        {
            PropostaRepository = new YodaRepository<PropostaEntity>(false);
        }

        /// <summary>
        /// A missing order returns null; a missing proposal leaves Proposta null; a found one is
        /// reloaded in full through PropostaController.
        /// </summary>
        public override NegocioEntity RetriveByID(NegocioEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null)
                return a_entity;

            var t_controllerProposta = new PropostaController();
            a_entity.Proposta = PropostaRepository.RetriveOne(x => x.documento == a_entity.documento);
            if (a_entity.Proposta != null)
                a_entity.Proposta = t_controllerProposta.RetriveByID(a_entity.Proposta);
            return a_entity;
        }

        /// <summary>
        /// Recupera a tabela de preco padrão para o grupo ativo, pelo grupo empresarial atual
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public TabelaDePrecoCategoriaEntity SugereTabelaDePrecoCategoria(NegocioEntity a_entity)
        {
            var t_repository = new YodaRepository<TabelaDePrecoCategoriaEntity>(false);
            // The business group comes from the session singleton; without a current one there is
            // nothing to filter by, so null is returned.
            var t_session_grupo = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            if (t_session_grupo == null)
                return null;

            var t_grupo = t_session_grupo.id;
            // Takes the first category table of the group, or null when the group has none; the
            // incoming order is not consulted.
            var t_tabela_padrao = t_repository.RetriveAll(x => x.id_grupoempresarial == t_grupo, null, false).FirstOrDefault();
            return t_tabela_padrao;
        }

        public API.APIResultSet AtualizaValorFretePorProduto(NegocioEntity a_entity, Guid a_item_frete)
        {
            using (var t_controller = new APIController(null, null))
            {
                // Sends the freight update for one delivery-table item; AtualizaFreteProduto below
                // builds the same payload.
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioAtualizaFreteProdutoAPI(a_item_frete));
            }
        }

        /// <summary>
        /// Metodo para sugerir a tabela de preco, dependendo do parâmetro entrada, seja Cliente ou AreaNegocio
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_tipo"></param>
        /// <param name="a_tabela_anterior"></param>
        /// <returns></returns>
        public TabelaDePrecoEntity SugereTabelaDePreco(NegocioEntity a_entity, TipoTabelaDePreco a_tipo, TabelaDePrecoEntity a_tabela_anterior)
        {
            // Cliente: with a non-empty id_cliente the client's own table is returned, or null if
            // it has none, so the previous table is dropped; with no client the case breaks to the
            // fallback. AreaNegocio: the operation's business area supplies the table only under
            // the condition below, and every other path returns a_tabela_anterior.
            switch (a_tipo)
            {
                case TipoTabelaDePreco.Cliente:
                    {
                        if (a_entity.id_cliente != null && a_entity.id_cliente != Guid.Empty)
                        {
                            TabelaDePrecoRepository = new YodaRepository<TabelaDePrecoEntity>(false);
                            TabelaDePrecoEntity tabeladeprecoCliente = TabelaDePrecoRepository.RetriveOne(x => x.id_cliente == a_entity.id_cliente);
                            if (tabeladeprecoCliente != null)
                            {
                                return tabeladeprecoCliente;
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    break;
                case TipoTabelaDePreco.AreaNegocio:
                    {
                        // Example: with id_operacao set, a table already chosen and a client
                        // present, the parenthesis is false and the chosen table is kept; with the
                        // client cleared, the area's table replaces it.
                        if (a_entity.id_operacao != null && a_entity.id_operacao != Guid.Empty && (a_entity.id_tabela_de_preco == null || a_entity.id_cliente == null || a_entity.id_cliente == Guid.Empty))
                        {
                            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>(false);
                            TabelaDePrecoRepository = new YodaRepository<TabelaDePrecoEntity>(false);
                            AreaNegocioEntity AreaNegocio = AreaNegocioRepository.RetriveOne(x => x.proposta_operacao == a_entity.id_operacao);
                            if (AreaNegocio != null)
                            {
                                // The area stores only the table key, so a second lookup fetches
                                // the table entity.
                                TabelaDePrecoEntity tabeladeprecoAreaNegocio = TabelaDePrecoRepository.RetriveOne(x => x.id == AreaNegocio.id_tabela_de_preco);
                                if (tabeladeprecoAreaNegocio != null)
                                {
                                    return tabeladeprecoAreaNegocio;
                                }
                            }
                        }
                    }
                    break;
            }
            return a_tabela_anterior;
        }

        public PessoaFisica.CategoriaPessoaFisicaEntity RetCatVendedor()
        {
            var t_repository = new YodaRepository<PessoaFisica.CategoriaPessoaFisicaEntity>(false);
            var t_session_grupo = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            if (t_session_grupo == null)
                return null;

            var t_grupo = t_session_grupo.id;
            // Matches the category whose codigo is the literal VENDEDOR within the session's
            // business group; returns null without a session or a match.
            var t_cat_vendedor = t_repository.RetriveAll(x => x.codigo == "VENDEDOR" && x.id_grupoempresarial == t_grupo, null, false).FirstOrDefault();
            return t_cat_vendedor;
        }

        /// <summary>
        /// Metodo para sugerir a tabela de preco de entrega, dependendo do parâmetro entrada, seja Cliente ou AreaNegocio
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_tipo"></param>
        /// <param name="a_tabela_anterior"></param>
        /// <returns></returns>
        public TabelaPrecoDeEntregaEntity SugereTabelaDePrecoEntrega(NegocioEntity a_entity, TipoTabelaDePreco a_tipo, TabelaPrecoDeEntregaEntity a_tabela_anterior)
        {
            // Mirrors SugereTabelaDePreco for delivery price tables: the area branch checks
            // id_tabela_preco_de_entrega and reads the area's id_tabela_de_preco_entrega.
            switch (a_tipo)
            {
                case TipoTabelaDePreco.Cliente:
                    {
                        if (a_entity.id_cliente != null && a_entity.id_cliente != Guid.Empty)
                        {
                            TabelaDePrecoEntregaRepository = new YodaRepository<TabelaPrecoDeEntregaEntity>(false);
                            TabelaPrecoDeEntregaEntity tabeladeprecoCliente = TabelaDePrecoEntregaRepository.RetriveOne(x => x.id_cliente == a_entity.id_cliente);
                            if (tabeladeprecoCliente != null)
                            {
                                return tabeladeprecoCliente;
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    break;
                case TipoTabelaDePreco.AreaNegocio:
                    {
                        if (a_entity.id_operacao != null && a_entity.id_operacao != Guid.Empty && (a_entity.id_tabela_preco_de_entrega == null || a_entity.id_cliente == null || a_entity.id_cliente == Guid.Empty))
                        {
                            AreaNegocioRepository = new YodaRepository<AreaNegocioEntity>(false);
                            TabelaDePrecoEntregaRepository = new YodaRepository<TabelaPrecoDeEntregaEntity>(false);
                            AreaNegocioEntity AreaNegocio = AreaNegocioRepository.RetriveOne(x => x.proposta_operacao == a_entity.id_operacao);
                            if (AreaNegocio != null)
                            {
                                TabelaPrecoDeEntregaEntity tabeladeprecoAreaNegocio = TabelaDePrecoEntregaRepository.RetriveOne(x => x.id == AreaNegocio.id_tabela_de_preco_entrega);
                                if (tabeladeprecoAreaNegocio != null)
                                {
                                    return tabeladeprecoAreaNegocio;
                                }
                            }
                        }
                    }
                    break;
            }
            return a_tabela_anterior;
        }

        public void GeraVersao(NegocioVersaoEntity Versao)
        {
            using (var t_controller = new APIController(null, null))
            {
                try
                {
                    var t_resultset = t_controller.ExecuteAPI(Versao.ParserToNegocioVersaoNovoAPI());
                    // Any code other than OK becomes an exception carrying the API message, so
                    // callers learn of a failure only by catching it.
                    if (t_resultset.Codigo != "OK")
                        throw new Exception(t_resultset.Mensagem);
                }
                catch(Exception ex)
                {
                    throw ex;
                }

            }
        }

        public void AditivoContrato(Guid PedidoOriginal, Guid contrato)
        {
            var t_controllerEndereco = new EnderecoController();
            // The addendum is built in memory on the order whose documento is PedidoOriginal and
            // is only shown here, not saved.
            var Negocio = this.RetriveOne(x => x.documento == PedidoOriginal);
            Negocio.Proposta = new PropostaEntity();
            var Proposta = new PropostaController().RetriveOne(x => x.documento == Negocio.documento);
            // Addresses are linked to the proposal option (propostaopcao), not to the proposal's
            // documento.
            var Enderecos = new EnderecoController().RetriveAll(x => x.id_proposta == Proposta.propostaopcao);
            if (Enderecos.Count() > 0)
            {
                // Takes the first billing and the first delivery address; the lines below
                // dereference both, so each type must exist whenever any address exists.
                Negocio.Proposta.EnderecoCobranca = Enderecos.Where(x => x.tipoendereco == InformacaoAdicional.TipoEndereco.Cobranca).FirstOrDefault();
                Negocio.Proposta.EnderecoEntrega  = Enderecos.Where(x => x.tipoendereco == InformacaoAdicional.TipoEndereco.Entrega).FirstOrDefault();
                // Clearing the proposal link and the endereco key detaches these addresses from
                // the original proposal.
                Negocio.Proposta.EnderecoCobranca.id_proposta = null;
                Negocio.Proposta.EnderecoEntrega.id_proposta = null;
                Negocio.Proposta.EnderecoCobranca.endereco = new Guid();
                Negocio.Proposta.EnderecoEntrega.endereco = new Guid();
            }
            Negocio.id_contrato = contrato;
            // Resetting documento, numero and estadofunil, setting aditivo and zeroing the
            // discount turns the order into a new addendum tied to the given contract rather than
            // an edit of the original.
            Negocio.documento = new Guid();
            Negocio.estadofunil = null;
            Negocio.numero = null;
            Negocio.aditivo = true;
            Negocio.desconto_total = 0;
            Negocio.complemento = "";

            // Opens the order edit view in web mode as a modal, prefilled with the prepared
            // addendum.
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new NegocioViewEdit(), YodaViewLayoutMode.Web, Negocio).ShowModal();
        }

        /// <summary>
        /// Fills the delivery and billing edit views from addresses stored for the chosen party,
        /// and does nothing without a business area. PessoaFisica uses the patient's delivery
        /// address only when the area uses patients. Cliente picks delivery with a principal
        /// fallback for the delivery view (only when the area does not use patients), and billing
        /// with a principal fallback for the billing view.
        /// </summary>
        public void SugereEndereco(NegocioEntity a_entity, InformacaoAdicional.EnderecoViewEdit a_endereco_entrega, InformacaoAdicional.EnderecoViewEdit a_endereco_cobranca, TipoPersonagem a_tipopersonagem)
        {
            var t_controllerEndereco = new EnderecoController();
            EnderecoRepository = new YodaRepository<EnderecoEntity>(false);
            Dalnovio.Feature.InformacaoAdicional.EnderecoEntity tEndereco = new InformacaoAdicional.EnderecoEntity();
            Dalnovio.Feature.InformacaoAdicional.EnderecoEntity tEnderecoCobranca = new InformacaoAdicional.EnderecoEntity();

            if (a_entity.AreaNegocio == null)
                return;

            if (a_entity.AreaNegocio.utilizapaciente && a_tipopersonagem == TipoPersonagem.PessoaFisica)
            {
                var t_enderecos = EnderecoRepository.RetriveAll(x => x.id_pessoafisica == a_entity.pessoafisica);
                if (t_enderecos != null)
                {
                    tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Entrega, t_enderecos);
                }
            }
            if (a_tipopersonagem == TipoPersonagem.Cliente)
            {
                // a_entity.Cliente must be loaded here, since its id is read.
                var t_enderecos = EnderecoRepository.RetriveAll(x => x.id_pessoa == a_entity.Cliente.id);
                if (t_enderecos != null)
                {
                    if (!a_entity.AreaNegocio.utilizapaciente)
                    {
                        tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Entrega, t_enderecos);

                        if (tEndereco == null)
                        {
                            tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Principal, t_enderecos);
                        }
                    }
                    tEnderecoCobranca = t_controllerEndereco.GetEndereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Cobranca, t_enderecos);
                    // A billing result with neither logradouro nor tipologradouro counts as
                    // absent, so the principal address is used instead.
                    if (tEnderecoCobranca.logradouro == null && tEnderecoCobranca.tipologradouro == null)
                    {
                        tEnderecoCobranca = t_controllerEndereco.GetEndereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Principal, t_enderecos);
                    }
                }
            }

            // tEndereco starts as an empty entity, so the KeyIsNull check keeps that placeholder
            // from overwriting the view when no address was found.
            if (tEndereco != null && !tEndereco.KeyIsNull())
            {
                t_controllerEndereco.PreencheEndereco(a_endereco_entrega, tEndereco);
            }
            if (tEnderecoCobranca != null && !tEnderecoCobranca.KeyIsNull())
            {
                t_controllerEndereco.PreencheEndereco(a_endereco_cobranca, tEnderecoCobranca);
            }
        }

        /// <summary>
        /// Same suggestion as the overload above, but it writes into a_entity.Proposta through
        /// PreencherEndereco instead of into edit views, and it adds a Projeto branch. The project
        /// and patient branches return after filling delivery, so billing is changed only in the
        /// Cliente branch.
        /// </summary>
        public void SugereEndereco(NegocioEntity a_entity, TipoPersonagem a_tipopersonagem, Dalnovio.Feature.InformacaoAdicional.EnderecoViewEdit a_endereco_entrega, Dalnovio.Feature.InformacaoAdicional.EnderecoViewEdit a_endereco_cobranca)
        {
            var t_controllerEndereco = new EnderecoController();
            EnderecoRepository = new YodaRepository<EnderecoEntity>(false);
            Dalnovio.Feature.InformacaoAdicional.EnderecoEntity tEndereco = new InformacaoAdicional.EnderecoEntity();
            Dalnovio.Feature.InformacaoAdicional.EnderecoEntity tEnderecoCobranca = new InformacaoAdicional.EnderecoEntity();

            if (a_entity.AreaNegocio == null)
                return;
            if (!a_entity.AreaNegocio.utilizapaciente && a_tipopersonagem == TipoPersonagem.Projeto)
            {
                ProjetoRepository = new YodaRepository<ProjetoEntity>(false);
                // The project is found by projeto_id and its address by endereco_id; if either is
                // missing, the method ends with nothing filled, because the remaining branches do
                // not match Projeto.
                ProjetoEntity Projeto = ProjetoRepository.RetriveOne(x => x.projeto == a_entity.projeto_id);
                if (Projeto != null)
                {
                    EnderecoEntity t_endereco = EnderecoRepository.RetriveOne(x => x.endereco == Projeto.endereco_id);
                    if (t_endereco != null)
                    {
                        PreencherEndereco(InformacaoAdicional.TipoEndereco.Entrega, t_endereco, a_entity);
                        return;
                    }
                }
            }
            if (a_entity.AreaNegocio.utilizapaciente && a_tipopersonagem == TipoPersonagem.PessoaFisica)
            {
                var t_enderecos = EnderecoRepository.RetriveAll(x => x.id_pessoafisica == a_entity.pessoafisica);
                if (t_enderecos != null)
                {
                    tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Entrega, t_enderecos);
                    // Unlike the Cliente branch, no key check guards this fill; PreencherEndereco
                    // skips only a null address.
                    PreencherEndereco(InformacaoAdicional.TipoEndereco.Entrega, tEndereco, a_entity);
                    return;
                }
            }
            if (a_tipopersonagem == TipoPersonagem.Cliente)
            {
                var t_enderecos = EnderecoRepository.RetriveAll(x => x.id_pessoa == a_entity.Cliente.id);
                if (t_enderecos != null)
                {
                    if (!a_entity.AreaNegocio.utilizapaciente)
                    {
                        tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Entrega, t_enderecos);

                        if (tEndereco == null)
                        {
                            tEndereco = t_controllerEndereco.GetEndereco(InformacaoAdicional.TipoEndereco.Principal, t_enderecos);
                        }
                        if (tEndereco != null && !tEndereco.KeyIsNull())
                        {
                            PreencherEndereco(InformacaoAdicional.TipoEndereco.Entrega, tEndereco, a_entity);
                        }
                    }
                    tEnderecoCobranca = t_controllerEndereco.GetEndereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Cobranca, t_enderecos);
                    if (tEnderecoCobranca.logradouro == null && tEnderecoCobranca.tipologradouro == null)
                    {
                        tEnderecoCobranca = t_controllerEndereco.GetEndereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Principal, t_enderecos);
                    }
                    if (tEnderecoCobranca != null && !tEnderecoCobranca.KeyIsNull())
                    {
                        PreencherEndereco(InformacaoAdicional.TipoEndereco.Cobranca, tEnderecoCobranca, a_entity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the offer lines of the order's proposal option, or null when the order has no
        /// proposal.
        /// </summary>
        public List<PropostaItemEntity> GetItens(NegocioEntity a_entity)
        {
            List<PropostaItemEntity> itens = null;
            PropostaEntity Proposta = PropostaRepository.RetriveOne(x => x.documento == a_entity.documento);
            if (Proposta != null)
            {
                var t_controllerItens = new PropostaItemOfertaController();
                itens = t_controllerItens.RetriveAll(x => x.id_documento_associado == Proposta.propostaopcao && x.linha_tipo == TipoLinha.Oferta);
            }
            return itens;
        }

        /// <summary>
        /// Duplicates one proposal line under a new documentoitem key and attaches it to the target
        /// proposal's option before inserting it.
        /// </summary>
        private void CopiarItemProposta(PropostaItemEntity item, PropostaEntity proposta)
        {

            var novoitem = item.ShallowCopyEntity();
            novoitem.documentoitem = Guid.NewGuid();
            novoitem.id_documento_associado = proposta.propostaopcao;
            var t_controllerItens = new PropostaItemOfertaController();

            t_controllerItens.Insert(novoitem);
        }

        /// <summary>
        /// Saves a copy of the address under a new key with its proposal and service-order links
        /// cleared, so it belongs to no document yet; returns null when the save reports ERRO.
        /// </summary>
        private EnderecoEntity CopiarEndereco(EnderecoEntity endereco)
        {
            var novoEndereco = endereco.ShallowCopyEntity();
            novoEndereco.endereco = Guid.NewGuid();
            novoEndereco.id_proposta = null;
            novoEndereco.id_ordemservico = null;
            var recordset = new EnderecoController().Save(novoEndereco);
            if(recordset.Codigo == "ERRO")
            {
                return null;
            }
            return novoEndereco;
        }

        /// <summary>
        /// Moves the order's address objects onto the proposal, links each one to the proposal's
        /// option and saves it, then makes that proposal the order's; both addresses must be
        /// non-null, since id_proposta is set on them before saving.
        /// </summary>
        private void AtualizarPropostaDoNegocio(NegocioEntity negocio, PropostaEntity proposta)
        {
            proposta.EnderecoCobranca = negocio.Proposta.EnderecoCobranca;
            proposta.EnderecoCobranca.id_proposta = proposta.propostaopcao;
            var resultado = new EnderecoController().Save(proposta.EnderecoCobranca);
            proposta.EnderecoEntrega = negocio.Proposta.EnderecoEntrega;
            proposta.EnderecoEntrega.id_proposta = proposta.propostaopcao;
            new EnderecoController().Save(proposta.EnderecoEntrega);
            negocio.Proposta = proposta;
        }


        /// <summary>
        /// The original is reloaded with RetriveByID so that its proposal and addresses are
        /// present, then shallow-copied under a new documento with contract, numbers, validity and
        /// funnel state cleared and the dates set to now. The copy's addresses are saved first
        /// without links; after Insert, the proposal created for the new documento is fetched, the
        /// addresses are linked to it and the original's offer lines are copied into it. Returns
        /// null when Insert reports ERRO.
        /// </summary>
        public NegocioEntity CopiarNegocio(NegocioEntity negocio, bool rascunho = true)
        {
            PropostaEntity propostaOriginal;
            var negocioOriginal = this.RetriveByID(negocio);
            var copia = negocioOriginal.ShallowCopyEntity();
            copia.documento = Guid.NewGuid();
            copia.id_contrato = null;
            copia.numero = null;
            copia.numero_contrato = null;
            copia.rascunho = rascunho;
            copia.dataemissao = DateTime.Now;
            copia.data_validade = null;
            copia.datavencimento = DateTime.Now;
            copia.datadonegocio = DateTime.Now;
            copia.datadeentrega_retirada = DateTime.Now;
            copia.estadofunil = null;
            copia.Proposta = new PropostaEntity();
            // Reads negocioOriginal.Proposta, so the original must have a proposal carrying both
            // addresses.
            copia.Proposta.EnderecoEntrega = CopiarEndereco(negocioOriginal.Proposta.EnderecoEntrega);
            copia.Proposta.EnderecoCobranca = CopiarEndereco(negocioOriginal.Proposta.EnderecoCobranca);
             
            // Authorization follows the business area: NãoDefinido keeps the original's pending
            // flag, Autorizado clears it, and any other value marks the copy as pending.
            if (copia.AreaNegocio.formaautorizacao == FormaAutorizacao.NãoDefinido)
            {
                copia.autorizacao_pendente = negocioOriginal.autorizacao_pendente;
            }
            else if (copia.AreaNegocio.formaautorizacao == FormaAutorizacao.Autorizado)
            {
                copia.autorizacao_pendente = false;
            }
            else
            {
                copia.autorizacao_pendente = true;
            }

            // Only the ERRO code stops the copy; any other code goes on to the proposal lookup.
            var recordSet = this.Insert(copia);
            if (recordSet.Codigo == "ERRO")
            {
                return null;
            }
            // The lookup has to follow Insert because it searches by the copy's new documento; if
            // no proposal is found, the copy is returned without linked addresses or items.
            propostaOriginal = PropostaRepository.RetriveOne(x => x.documento == copia.documento);
            if (propostaOriginal != null)
            {
                AtualizarPropostaDoNegocio(copia, propostaOriginal);

                // Items are read from the order passed in, not from the copy.
                var itensNegocio = GetItens(negocio);
                itensNegocio.ForEach(item => CopiarItemProposta(item, propostaOriginal));
            }

            return copia;
        }

        /// <summary>
        /// Aggregates the codes of item lines (linha_tipo 2 with a linked object) whose catalog
        /// record is in no service set of any establishment in the business group of the order's
        /// establishment. string_agg returns a single row whose value is null when no line fails,
        /// so the method returns null on success and otherwise an ERRO result listing the codes,
        /// e.g. lines A1 and B7 give a message ending in A1, B7. With a null id_estabelecimento,
        /// the group comparison never holds and every such line is listed.
        /// </summary>
        private APIResultSet ValidarItensDoGrupo(NegocioEntity a_entity)
        {
            var lista = (List<List<Tuple<string, object>>>)SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(
                                               @"select string_agg(di.object_codigo, ', ') from crm.negociospropostas p join ns.documentositens di on di.id_documento_associado = p.propostaopcao where p.documento = @documento" +
                                               @"   and di.linha_tipo = 2 and di.linha_object is not null " +
                                               @"   and not exists (" +
                                               @"     select 1 from ns.conjuntosservicosdecatalogos cc" +
                                               @"     join ns.estabelecimentosconjuntos ec on ec.conjunto = cc.conjunto" +
                                               @"     join ns.estabelecimentos est on est.estabelecimento = ec.estabelecimento" +
                                               @"     join ns.empresas emp on emp.empresa = est.empresa" +
                                               @"     where cc.registro = di.linha_object" +
                                               @"       and emp.grupoempresarial = (select emp2.grupoempresarial from ns.estabelecimentos est2 join ns.empresas emp2 on emp2.empresa = est2.empresa where est2.estabelecimento = @estabelecimento) )",
                                               new NpgsqlParameter { ParameterName = "documento", NpgsqlDbType = NpgsqlDbType.Uuid, Value = a_entity.documento },
                                               new NpgsqlParameter { ParameterName = "estabelecimento", NpgsqlDbType = NpgsqlDbType.Uuid, Value = (object)a_entity.id_estabelecimento ?? DBNull.Value });
            // The first column of the first row holds the aggregated text; an empty result set
            // counts as no invalid items.
            var itensInvalidos = lista.Count > 0 && lista[0].Count > 0 ? lista[0][0].Item2 as string : null;
            
            if (!String.IsNullOrEmpty(itensInvalidos))
                return new APIResultSet() { Codigo = "ERRO", Mensagem = "Os seguintes itens não pertencem ao grupo empresarial do pedido: " + itensInvalidos };

            return null;
        }

        public APIResultSet Insert(NegocioEntity a_entity)
        {
            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioNovoAPI());
            }
        }

        public APIResultSet Update(NegocioEntity a_entity)
        {
            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioAlterarAPI());
            }
        }

        public APIResultSet Delete(NegocioEntity a_entity)
        {
            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioExcluirAPI());
            }
        }

        /// <summary>
        /// The group check can reject before anything is written; a draft is saved with Update so
        /// that the process request sees the latest edits; only after a successful process is the
        /// order reloaded to learn whether a contract was assigned.
        /// </summary>
        public APIResultSet Process(NegocioEntity a_entity)
        {
            APIResultSet validacao = ValidarItensDoGrupo(a_entity);
            if (validacao != null)
                return validacao;

            if (a_entity.rascunho)
                Update(a_entity);
            APIResultSet t_retorno;
            using (var t_controller = new APIController(null, null))
            {
                 t_retorno = t_controller.ExecuteAPI(a_entity.ParserToNegocioProcessarAPI());
            }
            
            if(!t_retorno.HasError())
            {
                var negocio = this.RetriveByID(a_entity);
                // The contract id must be both present and non-empty before e-mails are copied.
                if(negocio != null && negocio.id_contrato != null && negocio.id_contrato != Guid.Empty)
                {
                    CopiarEmailsParaContrato(a_entity.documento, negocio.id_contrato.Value);
                }
            }
            
            return t_retorno;
        }

        /// <summary>
        /// Copies each of the order's e-mails to the contract, skipping an address the contract
        /// already has (matched on the exact e-mail text). Any exception is caught and dropped, so
        /// a failure here never changes the result that Process returns.
        /// </summary>
        private void CopiarEmailsParaContrato(Guid documentoNegocio, Guid contratoId)
        {
            try
            {
                // Buscar todos os emails do Negócio
                var emailRepository = new YodaRepository<EmailNegocioEntity>(false);
                var emailsNegocio = emailRepository.RetriveAll(x => x.documento == documentoNegocio);

                if (emailsNegocio != null && emailsNegocio.Count > 0)
                {
                    var emailContratoController = new Dalnovio.Feature.Contrato.EmailContratoController();

                    foreach (var emailNegocio in emailsNegocio)
                    {
                        // Verificar se já existe um email com o mesmo contrato e mesmo email
                        var emailRepo = new YodaRepository<Dalnovio.Feature.Contrato.EmailContratoEntity>(false);
                        var emailsContrato = emailRepo.RetriveAll(x => 
                            x.contrato == contratoId && 
                            x.email == emailNegocio.email);

                        if (emailsContrato != null && emailsContrato.Count > 0)
                        {
                            continue;
                        }

                        // Criar nova entidade de email para o contrato com os campos específicos recebidos
                        var emailContratoEntity = new Dalnovio.Feature.Contrato.EmailContratoEntity
                        {
                            emailcontrato = Guid.NewGuid(),
                            email = emailNegocio.email,            
                            nome = emailNegocio.nome,            
                            cpf = emailNegocio.cpf,             
                            contrato = contratoId,        
                            responsavel = emailNegocio.responsavel,   
                            tipo_contato = emailNegocio.tipo_contato     
                        };

                        // Salvar o email usando o controller de contrato
                        var resultSet = emailContratoController.Insert(emailContratoEntity);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public API.APIResultSet AtualizaFreteProduto(NegocioEntity a_entity, Guid a_item_tabela_entrega)
        {
            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioAtualizaFreteProdutoAPI(a_item_tabela_entrega));
            }
        }

        /// <summary>
        /// Sends both proposal addresses in one request keyed by the order's documento; the
        /// proposal and both of its addresses must be loaded.
        /// </summary>
        public APIResultSet AtualizarEndereco(NegocioEntity a_entity)
        {
            Dalnovio.Feature.InformacaoAdicional.EnderecoAPI entrega = a_entity.Proposta.EnderecoEntrega.ParserToEnderecoAPI();
            Dalnovio.Feature.InformacaoAdicional.EnderecoAPI cobranca = a_entity.Proposta.EnderecoCobranca.ParserToEnderecoAPI();
            NegocioAtualizarEnderecoAPI negocioEndereco = new NegocioAtualizarEnderecoAPI() { documento = a_entity.documento, enderecoentrega = entrega, enderecocobranca = cobranca };
            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(negocioEndereco);
            }
        }

        /// <summary>
        /// As in Process, a draft is saved before unprocessing, but no group check runs.
        /// </summary>
        public APIResultSet Desprocess(NegocioEntity a_entity)
        {
            if (a_entity.rascunho)
                Update(a_entity);

            using (var t_controller = new APIController(null, null))
            {
                return t_controller.ExecuteAPI(a_entity.ParserToNegocioDesprocessarAPI());
            }
        }

        /// <summary>
        /// Copies the address fields, but not the key or links, into the proposal's delivery or
        /// billing address, chosen by tipoendereco. a_entity.Proposta and its EnderecoEntrega must
        /// be non-null, because the first line writes to the delivery address before any check; a
        /// null source or target leaves the fields untouched.
        /// </summary>
        private void PreencherEndereco(InformacaoAdicional.TipoEndereco tipoendereco, EnderecoEntity endereco, NegocioEntity a_entity)
        {
            a_entity.Proposta.EnderecoEntrega.tipoendereco = tipoendereco;
            EnderecoEntity enderecoPreenche = tipoendereco == InformacaoAdicional.TipoEndereco.Entrega ? a_entity.Proposta.EnderecoEntrega : a_entity.Proposta.EnderecoCobranca;
            if (enderecoPreenche != null && endereco != null)
            {
                enderecoPreenche.tipoendereco = tipoendereco;
                enderecoPreenche.tipologradouro = endereco.tipologradouro;
                enderecoPreenche.logradouro = endereco.logradouro;
                enderecoPreenche.numero = endereco.numero;
                enderecoPreenche.bairro = endereco.bairro;
                enderecoPreenche.ibge = endereco.ibge;
                enderecoPreenche.complemento = endereco.complemento;
                enderecoPreenche.cep = endereco.cep;
                enderecoPreenche.cidade = endereco.cidade;
                enderecoPreenche.uf = endereco.uf;
                enderecoPreenche.pais = endereco.pais;
                enderecoPreenche.referencia = endereco.referencia;
            }
        }

        /// <summary>
        /// Returns true only when a contract model is given and the natureza item row found for it
        /// has geratituloprocessamento set; a null model or a missing row gives false.
        /// </summary>
        public bool RetornaGeraTituloPeriodo(Guid? modelocontrato)
        {
            if (!modelocontrato.HasValue)
                return false;

            NaturezasItensModelosContratosRepository = new YodaRepository<NaturezasItensModelosContratosEntity>(false);
            var naturezasItensModelosContratosEntity = NaturezasItensModelosContratosRepository.RetriveOne(itemModelo => itemModelo.modelocontrato == modelocontrato);
            if (naturezasItensModelosContratosEntity == null || naturezasItensModelosContratosEntity.geratituloprocessamento == false)
                return false;

            var geratituloprocessamento = naturezasItensModelosContratosEntity.geratituloprocessamento;
            return geratituloprocessamento;
        }

        /// <summary>
        /// Builds a column qualifier, e.g. Prefix with neg applied to numero gives neg.numero.
        /// </summary>
        private Func<string, string> Prefix(string tableAlias)
        {
            return (field) => String.Format("{0}.{1}", tableAlias, field);
        }

        /// <summary>
        /// Reads the requested order columns plus a fixed set of business-area columns in one query
        /// that joins crm.negocios to crm.negociosoperacoes on the operation. Example:
        /// camposNegocio holding numero builds SELECT neg.numero, nop.proposta_operacao, ...
        /// filtered by documento. Because the join is inner, an order without a matching operation
        /// returns null, as does an unknown documento.
        /// </summary>
        public NegocioEntity GetNegocio(Guid documento, String[] camposNegocio = null)
        {
            var injecoesAreaNegocio = new String[] {
                "proposta_operacao",
                "calcular_frete_retirada",
                "codigo",
                "descricao",
                "gerar_itens_nao_recorrentes",
                "informa_familia",
                "processa_primeira_locacao",
                "utilizapaciente",
                "usa_itemmontagem",
                "usa_gestaoavaria",
                "usa_complemento",
                "usa_entrega_parcial"
            };
            // Null becomes an empty array, so the column join and the routing below need no null
            // checks.
            camposNegocio = camposNegocio ?? new string[0];
            var dataset = (List<List<Tuple<string, object>>>)SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(String.Format(@"SELECT {0} {1}",
                String.Join(", ", camposNegocio.Select(Prefix("neg")).Concat(injecoesAreaNegocio.Select(Prefix("nop")))), @"FROM crm.negocios neg
                    JOIN crm.negociosoperacoes nop
                        ON nop.proposta_operacao = neg.id_operacao
                    WHERE neg.documento = @documento"),
                new NpgsqlParameter { ParameterName = "documento", NpgsqlDbType = NpgsqlDbType.Uuid, Value = documento });
            // Each row is folded into a new NegocioEntity seeded with an empty AreaNegocio and the
            // requested documento, and FirstOrDefault keeps only the first row.
            var negocio = dataset
                .Select(rec => rec.Aggregate(new NegocioEntity() { AreaNegocio = new AreaNegocioEntity(), documento = documento }, (Negocio, attr) =>
                {
                    // Columns are routed by name: any name listed in camposNegocio, even one that
                    // is also an area column such as codigo, is set on the order, and every other
                    // column is set on its AreaNegocio.
                    if (camposNegocio != null && camposNegocio.Contains(attr.Item1))
                        Negocio.SetPropertyValue(attr.Item1, attr.Item2);
                    else
                        Negocio.AreaNegocio.SetPropertyValue(attr.Item1, attr.Item2);
                    return Negocio;
                })).FirstOrDefault();
            return negocio;
        }
        /// <summary>
        /// Requests no order columns, so only the area fields are filled; the order must exist,
        /// since the result is dereferenced.
        /// </summary>
        public AreaNegocioEntity GetAreaNegocio(Guid documento)
        {
            var negocio = GetNegocio(documento);
            return negocio.AreaNegocio;
        }
        /// <summary>
        ///     Checa se a O.S. é De transferencia, para criar o form instalacao apenas se nao for
        /// </summary>
        /// <param name="IdOS"></param>
        /// <returns></returns>
        public bool OSdePedidoDeTransferencia(Guid IdOS)
        {
            // When the service order is not found, DefaultIfEmpty supplies a one-column row
            // holding false, so the method returns false instead of failing on an empty list.
            return (bool) ((List<List<Tuple<string, object>>>)SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor()
                .ExecSQL(@"SELECT nop.usa_transf_equipamento
                FROM servicos.ordensservicos os
                JOIN crm.negocios neg
                    ON neg.documento = os.negocio_id
                JOIN crm.negociosoperacoes nop
                    ON nop.proposta_operacao = neg.id_operacao
                WHERE os.ordemservico = @id_os",
                new NpgsqlParameter
                {
                    ParameterName = "id_os",
                    NpgsqlDbType = NpgsqlDbType.Uuid,
                    Value = IdOS
                })).DefaultIfEmpty(new[] { new Tuple<string, object>("usa_transf_equipamento", false) }.ToList()).FirstOrDefault()[0].Item2;
        }
    }
}
