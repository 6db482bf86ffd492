/*
 * Drives the picking stage of shipping orders: it lists available serialized assets for an order's
 * products, attaches a chosen asset to an item line, marks lines as separated, finalizes or undoes
 * finalization, and launches an external program to print a volume label. Changes reach the server
 * as request objects run by APIController.ExecuteAPI, and the APIResultSet comes back to the
 * caller. When a step fails, the user sees a GUI.AlertMessage and the method returns null or a
 * result that carries the error. In batch mode, SeparaAtivo also sets each line to Separado, and
 * it calls FinalizarSeparacao once no line of that order is left without equipment.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class FinalizarSeparacaoController : YodaController<FinalizarSeparacaoEntity>
    {
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        public override YodaRepository<FinalizarSeparacaoEntity> GetRepository()
        {
            return new YodaRepository<FinalizarSeparacaoEntity>(true); // SEM MODO RECRIAÇÃO
        }

        public void ImprimirEtiqueta(string a_volume)
        {
            

            // Only the exact empty string is rejected here; a null a_volume passes this check.
            if (a_volume == string.Empty)
            {
                GUI.AlertMessage("O volume não foi informado");
                return;
            }

            string pathInstalacao;
            string etiqueta;

            using (var ConfiguracoesController = new ConfiguracoesController())
            {
                // The executable path is the installation path with the Estoque application type's
                // description appended directly, so any separator must come from one of the two
                // parts.
                pathInstalacao = ConfiguracoesController.RetornaPathInstalacao() + Enumerations.GetEnumDescription(ApplicationTypeExe.Estoque);
                etiqueta = ConfiguracoesController.RetornaEtiquetaDeVolumePadrao();
            }

            // With no default label configured, nothing is launched.
            if (string.IsNullOrEmpty(etiqueta)) {
                Dalnovio.Common.Utils.GUI.AlertMessage("Não foi possível localizar a etiqueta padrão");
                return;
            } 

            // The arguments are positional and joined by single spaces without quoting: module
            // description, user code, decoded connection password, database name, volume, two
            // literal zeros, then the label. Each part must be free of spaces to keep its
            // position.
            var parametros = Enumerations.GetEnumDescription(ModulosIntegracao.EtiquetaVolume) 
                + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo 
                + " " + SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password.Descodificar()
                + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase
                + " " + a_volume
                + " 0 " 
                + 0.ToString()
                + " " + etiqueta;

            Executar_linhadecomando(pathInstalacao, parametros);
        }

        private void Executar_linhadecomando(string path, string parametros)
        {
            // Process.Start returns as soon as the program is launched, without waiting for it to
            // finish. If the executable cannot be started, the exception from Process.Start
            // reaches the caller of ImprimirEtiqueta.
            var processo = Process.Start(path, parametros);
        }

        //Finalizar Separação da OS
        public APIResultSet FinalizarSeparacao(List<FinalizarSeparacaoEntity> a_list)
        {
            // Only the first element is read, so the list must be non-empty. Its ra identifies the
            // whole order, and the other elements are ignored.
            OrdemExpedicaoProcessarAPI oe = new OrdemExpedicaoProcessarAPI();
            oe.ra = a_list[0].ra;
            oe.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;

            using (var processarap = new APIController())
            {
                return processarap.ExecuteAPI(oe);
            }
        }

        public APIResultSet DesfazFinalizacao(Guid a_ra)
        {
            // A new access controller is created on every call and kept in the property. The
            // permission lookup then runs against the Expedicao module.
            this.AcessoController = new AcessoPerfilUsuarioController();

            var permissoes = AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Expedicao);

            if (AcessoController.TemPermissao(permissoes, OperacaoAcessoPerfilUsuario.DesfazerConfirmacao))
            {
                OrdemExpedicaoDesprocessarAPI oe = new OrdemExpedicaoDesprocessarAPI();
                oe.ra = a_ra;
                oe.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;

                using (var processarap = new APIController())
                {
                    return processarap.ExecuteAPI(oe);
                }
            }
            else
            {
                // Without the DesfazerConfirmacao permission, no request is sent. The error result
                // is built locally in the same Codigo/Mensagem shape that API results use.
                var result = new APIResultSet();
                result.Codigo = "ERRO";
                result.Mensagem= "Usuário sem Permissão para Acessar esta Funcionalidade!";
                return result;
            }
        }

        public List<BaseAtivoEntity> RecuperaEquipamentosParaSeparar(List<Guid> list_ra, bool em_lote = false)
        {
            SituacaoOrdemExpedicaoItem[] t_lista_situacoes;
            BaseAtivoController t_BaseAtivoController = new BaseAtivoController();
            List<FinalizarSeparacaoEntity> t_lista_FinalizarSeparacao = new FinalizarSeparacaoController().RetriveAll(x => list_ra.Contains(x.ra));
            List<Guid?> list_produtos = new List<Guid?>();

            // In batch mode, lines that are Aberta, Separando or Separado all add their product.
            // Otherwise only Separado lines do, so lines that are not yet separated offer no
            // candidate assets.
            if (em_lote)
            {
                t_lista_situacoes = new SituacaoOrdemExpedicaoItem[]
                  {
                      SituacaoOrdemExpedicaoItem.Aberta,
                      SituacaoOrdemExpedicaoItem.Separando,
                      SituacaoOrdemExpedicaoItem.Separado
                  };
            }
            else
            {
                t_lista_situacoes = new SituacaoOrdemExpedicaoItem[]
                  {
                      SituacaoOrdemExpedicaoItem.Separado
                  };
            }


            // A product appears once per matching line, so duplicates are possible; they only feed
            // a Contains test.
            t_lista_FinalizarSeparacao.ForEach(x =>
            {
                if (t_lista_situacoes.Contains((SituacaoOrdemExpedicaoItem)x.ra_item_status))
                    list_produtos.Add(x.produto_id);
            });

            // The establishment comes from the first panel row matching any of the given ra
            // values. If several orders are passed, only that row decides. If no row matches,
            // painel is null and the next line throws.
            var painel = new PainelExpedicaoController().RetriveAll(x => list_ra.Contains(x.ra)).FirstOrDefault();

            Guid estabelecimento = painel.estabelecimento;
            Guid? estabelecimentoSolicitante = painel.estabelecimentosolicitante;
            

            // RetornaEstabelecimento receives both the panel's establishment and the requesting
            // one, and its result replaces the value used for both lookups below.
            estabelecimento = new ConfiguracoesController().RetornaEstabelecimento(estabelecimento, estabelecimentoSolicitante);


            GrupoAtivoEstabelecimentoItemController t_grupoController = new GrupoAtivoEstabelecimentoItemController();
            List<Guid> t_list_estabelecimento = t_grupoController.RetornaListagemEstabelecimento(estabelecimento);

            GrupoDeEstoqueController t_estoqueController = new GrupoDeEstoqueController();
            List<Guid> t_list_estoques = t_estoqueController.RetornaListagemEstoques(estabelecimento);

            // If the establishment has stock groups, assets are filtered by their stock location.
            // Otherwise they are filtered by the establishment group. Both queries require
            // Disponivel status, a product from list_produtos, a non-empty serial number and no
            // contract, and both sort by codigo.
            if (t_list_estoques != null && t_list_estoques.Count > 0)
            {
                return t_BaseAtivoController.RetriveAll((x => x.situacao == SituacaoAtivo.Disponivel && list_produtos.Contains(x.produto) && t_list_estoques.Contains((Guid)x.localdeestoque) && x.numero_serie != null && x.numero_serie != string.Empty && string.IsNullOrEmpty(x.contrato))).OrderBy(x => x.codigo).ToList();
            }
            else
            {
                return t_BaseAtivoController.RetriveAll((x => x.situacao == SituacaoAtivo.Disponivel && list_produtos.Contains(x.produto) && t_list_estabelecimento.Contains((Guid)x.estabelecimento) && x.numero_serie != null && x.numero_serie != string.Empty && string.IsNullOrEmpty(x.contrato))).OrderBy(x => x.codigo).ToList();
            }
        }

        //Receber Itens da Ordem de Expedição (mudar o status do item recebido para separado 
        public APIResultSet Receber(List<FinalizarSeparacaoEntity> a_list, string a_observacao, Guid a_usuario)
        {
            OrdemExpedicaoItemController oeic = new OrdemExpedicaoItemController();

            // Only the first line of the list is received. Its ra_item is used to reload the
            // stored item, so that ra_item and ra in the request come from that record.
            FinalizarSeparacaoEntity oe_item = a_list[0];

            OrdemExpedicaoItemEntity oeie  = oeic.RetriveOne(x=>x.ra_item==oe_item.ra_item);


            OrdemExpedicaoItemAlterarAPI oe = new OrdemExpedicaoItemAlterarAPI();

            oe.ra_item = oeie.ra_item;
            oe.ra = oeie.ra;
            oe.status = SituacaoOrdemExpedicaoItem.Separado;
            // The user comes from the parameter, not from the session as in the other requests.
            oe.usuario = a_usuario;
            oe.observacao = a_observacao;

            using (var alterar = new APIController())
            {
               return alterar.ExecuteAPI(oe);
            }
        }

        private APIResultSet Processar_Movimentos(List<FinalizarSeparacaoEntity> a_list)
        {
            APIResultSet result;
            // A line whose equipamento is null blocks the whole list. An empty string still passes
            // this test.
            if (a_list.Exists(x => x.equipamento == null))
            {
                result = new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Não é possível finalizar. Existem itens sem equipamento associado"
                };
                return result;
            }
            
            using (var processarmaovimentos = new APIController())
            {
                // The call parameters are comma-separated: quoted ra of the first line, a literal
                // 0, the quoted marker INICIOEXPEDICAO, and the quoted session user id. They are
                // sent to estoque.processar_ra_movimentos.
                String parametros = a_list[0].ra.ToQuotedStr() + "," + "0" +
                              "," + "INICIOEXPEDICAO".ToQuotedStr() +
                              "," + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToQuotedStr();
                return result = processarmaovimentos.ExecuteAPI("estoque", "processar_ra_movimentos", parametros);
            }
        }

        /// <summary>
        /// Faz a Separação de um Ativo
        /// </summary>
        public FinalizarSeparacaoEntity SeparaAtivo(BaseAtivoEntity a_ativoselecionado, List<FinalizarSeparacaoEntity> a_list_FinalizarSeparacao, bool emLote = false)
        {
            // Assets whose tipo is anything other than Venda or Revenda are refused before any
            // line is searched.
            if (a_ativoselecionado.tipo != TipoLocalDeEstoque.Venda && a_ativoselecionado.tipo != TipoLocalDeEstoque.Revenda)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Só é possível separar equipamentos com local de estoque de tipo 'Venda' ou 'Revenda'.");
                return null;
            }

            // The target is the first line with the same product that has no equipment yet. A null
            // result means every line for that product is already filled, or the product is not in
            // the list.
            FinalizarSeparacaoEntity FinalizarSeparacao = a_list_FinalizarSeparacao.Where(x =>
                x.produto_id == a_ativoselecionado.produto &&
                x.equipamento_id == null
            ).FirstOrDefault();

            if (FinalizarSeparacao == null)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Este item já possui um equipamento");
                return null;
            }

            if (a_ativoselecionado == null)
                return null;

            // These are the statuses batch mode accepts in addition to Separado.
            List<byte> t_lista_situacao = new List<byte>
                   {
                       (Byte)SituacaoOrdemExpedicaoItem.Aberta,
                       (Byte)SituacaoOrdemExpedicaoItem.Separando,
                   };

            // Example: a line in Separando is refused when emLote is false, but goes ahead in
            // batch mode. A line in any status outside Aberta, Separando or Separado is refused in
            // both modes.
            if (FinalizarSeparacao.ra_item_status != (Byte)SituacaoOrdemExpedicaoItem.Separado)
            {
                if (emLote == false)
                {
                    Dalnovio.Common.Utils.GUI.AlertMessage("Só é possível separar o equipamento dos Itens das Ordens de Expedição separadas");
                    return null;
                }
                else
                {
                    if (!t_lista_situacao.Contains(FinalizarSeparacao.ra_item_status))
                    {
                        Dalnovio.Common.Utils.GUI.AlertMessage("Não foi possível realizar a separação em lote. Item de expedição com situação não esperada.");
                        return null;
                    }
                }
            }


            OrdemExpedicaoItemAlterarAPI a_OrdemExpedicaoItemAlterarAPI = new OrdemExpedicaoItemAlterarAPI();
            a_OrdemExpedicaoItemAlterarAPI.ra_item = FinalizarSeparacao.ra_item;
            a_OrdemExpedicaoItemAlterarAPI.ra = FinalizarSeparacao.ra;
            a_OrdemExpedicaoItemAlterarAPI.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            a_OrdemExpedicaoItemAlterarAPI.equipamento = a_ativoselecionado.objetoservicobase;
            a_OrdemExpedicaoItemAlterarAPI.separarequipamento = true;

            // In batch mode, the asset is attached and the line is set to Separado in one request.
            // Otherwise the request carries no status.
            if (emLote == true)
                a_OrdemExpedicaoItemAlterarAPI.status = SituacaoOrdemExpedicaoItem.Separado;

            // The in-memory line is updated only after the API accepts the change, so the caller's
            // list matches the stored data.
            if (ChamandoAPI(a_OrdemExpedicaoItemAlterarAPI))
            {
                FinalizarSeparacao.equipamento_id = a_ativoselecionado.objetoservicobase;
                FinalizarSeparacao.equipamento = a_ativoselecionado.numero_serie;

                if (emLote == true)
                {

                    // Any exception while re-reading or finalizing is discarded, and the updated
                    // line is still returned.
                    try
                    {
                        // The view is re-read for lines of the same order that still lack
                        // equipment. Example: with three lines, attaching the asset to the third
                        // leaves a count of 0, and the order is finalized.
                        List<FinalizarSeparacaoEntity> t_origem = RetriveAll(x => x.ra == FinalizarSeparacao.ra && x.equipamento_id == null);

                        if (t_origem != null)
                        {
                            if (t_origem.Count == 0)
                            {
                                APIResultSet t_resultadoApi = this.FinalizarSeparacao(new List<FinalizarSeparacaoEntity> { FinalizarSeparacao });

                                if (t_resultadoApi.HasError())
                                {
                                    Dalnovio.Common.Utils.GUI.AlertMessage(t_resultadoApi.Mensagem);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return FinalizarSeparacao;
            }

            return null;
        }

        /// <summary>
        /// The request runs in its own APIController. On error, the message is shown and false is
        /// returned, which makes SeparaAtivo return null without touching the line.
        /// </summary>
        private bool ChamandoAPI(OrdemExpedicaoItemAlterarAPI a_OrdemExpedicaoItemAlterarAPI)
        {
            APIResultSet t_result = new APIResultSet();

            using (var chamandoAPI = new APIController())
            {
                t_result = chamandoAPI.ExecuteAPI(a_OrdemExpedicaoItemAlterarAPI);
            }

            if (t_result.HasError())
            {
                Dalnovio.Common.Utils.GUI.AlertMessage(t_result.Mensagem);

                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
