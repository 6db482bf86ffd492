/*
 * Saves estabelecimentos as a chain of backend steps: the creation or general-data API, then the
 * address API, then a direct SQL update of rntc, then the default-emitter API. Each step runs only
 * while the previous API result has no error, and the last result is what the caller receives.
 * When no emitter is supplied, Update derives a default emitter from the selected series, using
 * the lookup helpers at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Newtonsoft.Json.Linq;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EstabelecimentoController : YodaController<EstabelecimentoEntity>
    {
        /// <summary>
        /// Unlike Update, Insert does not check permissions.
        /// </summary>
        public APIResultSet Insert(EstabelecimentoEntity a_entity)
        {
            APIResultSet resultado = null;
            using (APIController apiServices = new APIController())
            {
                resultado = apiServices.ExecuteAPI(a_entity.ParserToEstabelecimentoNovoAPI());
                if(!resultado.HasError())
                {
                    // Runs only after the creation succeeded, and its result replaces the creation
                    // result.
                    resultado = apiServices.ExecuteAPI(a_entity.ParserToEstabelecimentoAlterarDadosEnderecoAPI());
                }

                if (!resultado.HasError())
                {
                    // The rntc write has no result of its own, so resultado still holds the
                    // address call's result.
                    AtualizarRNTC(a_entity);
                }

                // When no default emitter is supplied, the address result is what Insert returns.
                if (!resultado.HasError() && a_entity.EmitentePadrao != null)
                    resultado = UpdateEmitentePadrao(a_entity.EmitentePadrao);
            }

            return resultado;
        }

        public APIResultSet Update(EstabelecimentoEntity a_entity)
        {
            APIResultSet resultado = null;

            AcessoPerfilUsuarioController controllerpermissao = new AcessoPerfilUsuarioController();
            bool tem_permissao = controllerpermissao.TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Alterar, false);
            if (!tem_permissao)
            {
                return AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }

            using (APIController apiServices = new APIController())
            {
                resultado = apiServices.ExecuteAPI(a_entity.ParserToEstabelecimentoAlterarDadosGeraisAPI());

                if (!resultado.HasError())
                {
                    resultado = apiServices.ExecuteAPI(a_entity.ParserToEstabelecimentoAlterarDadosEnderecoAPI());
                }
                if (!resultado.HasError())
                {
                    AtualizarRNTC(a_entity);
                }
                // A supplied EmitentePadrao takes precedence. The series branch below runs only
                // when it is null and seriepadrao holds a non-empty Guid.
                if (!resultado.HasError() && a_entity.EmitentePadrao != null)
                    resultado = UpdateEmitentePadrao(a_entity.EmitentePadrao);
                else if ((!resultado.HasError()) && (a_entity.seriepadrao != null) && (a_entity.seriepadrao != Guid.Empty))
                {
                    // The chosen series is loaded to learn which estabelecimento it belongs to. If
                    // it is not found, resultado keeps the address result.
                    var sep = new YodaController<SerieEstabelecimentoEntity>().RetrieveById(a_entity.seriepadrao);
                    if (sep != null)
                    {
                        var attr = this.EmitentePadrao(a_entity.estabelecimento);
                        // When no row exists, a new record with an empty id is built, which
                        // UpdateEmitentePadrao routes to the create API instead of the alter API.
                        if (attr == null) { attr = new EstabelecimentoEmitentePadrao() { id = Guid.Empty, estabelecimento = a_entity.estabelecimento, emitente = Guid.Empty }; }
                        EstabelecimentoEmitentePadrao source = attr;
                        // The emitter becomes the series' estabelecimento; the cast to Guid throws
                        // if the series has none.
                        source.emitente = (Guid)sep.estabelecimento;
                        resultado = this.UpdateEmitentePadrao(source);
                    }
                }
            }
            return resultado;

        }



        private void AtualizarRNTC(EstabelecimentoEntity a_entity)
        {
            // A null or empty rntc writes SQL NULL. Otherwise the value is wrapped in single
            // quotes with embedded quotes doubled, so O'X becomes 'O''X'.
            string rntcValue = string.IsNullOrEmpty(a_entity.rntc) ? "NULL" : "'" + a_entity.rntc.Replace("'", "''") + "'";
            string statement = string.Format("UPDATE ns.estabelecimentos SET rntc = {0} WHERE estabelecimento = '{1}'", rntcValue, a_entity.estabelecimento);
            SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(statement);
        }

        private APIResultSet UpdateEmitentePadrao(EstabelecimentoEmitentePadrao EmitentePadraoEntity)
        {
            // Returns an ERRO result rather than throwing when no emitter is given.
            if (EmitentePadraoEntity == null)
                return new APIResultSet() { Codigo = "ERRO", Mensagem = "Emitente padrão não definido" };

            APIController apiService = new APIController();
            // An empty id selects api_emitentepadraonovo and any other id selects
            // api_emitentepadraoalterar, both in the locacoes schema. Parameters come from the
            // entity's getApiParametro.
            return apiService.ExecuteAPI("locacoes", EmitentePadraoEntity.id == Guid.Empty ? "api_emitentepadraonovo" : "api_emitentepadraoalterar", EmitentePadraoEntity.getApiParametro());
        }
        public SerieEstabelecimentoEntity SeriePadraoCte(Guid estabelecimento)
        {
            YodaRepository<SerieEstabelecimentoEntity> _repository = new YodaRepository<SerieEstabelecimentoEntity>(false);

            // Looks up a single series row matching all three column filters: this
            // estabelecimento, tipodocumento 57 and padrao 1.
            return _repository.RetrieveOne(
                new List<Tuple<string, object>>
                {
                    new Tuple<string, object>("estabelecimento", estabelecimento),
                    new Tuple<string, object>("tipodocumento", 57),
                    new Tuple<string, object>("padrao", 1)
                }
            );
        }

        public EstabelecimentoEmitentePadrao EmitentePadrao(Guid estabelecimento)
        {
            YodaRepository<EstabelecimentoEmitentePadrao> _repository = new YodaRepository<EstabelecimentoEmitentePadrao>(false);

            // Looks up the default-emitter row by estabelecimento; Update treats a null result as
            // no existing row.
            return _repository.RetrieveOne("estabelecimento", estabelecimento);
        }

    }
}
