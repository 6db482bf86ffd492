/*
 * Builds a CTe generation request for the logged-in user and sends it to the external API.
 * GerarCTe looks up the user's API credentials, copies their tenant onto the entity, and maps the
 * entity into a GerarCTeRequest with one NF-e per key, one charge with a single installment and
 * one cargo entry. It then posts the request through CTeWebClient and returns the id from the JSON
 * reply. Credentials come from ns.configuracaoacessoapi. The first lookup is the row for the
 * user's Guid, and the fallback is any row with a positive tenant. If neither is found, an alert
 * is shown and an exception is thrown.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Utils.Http.CTe;
using Dalnovio.Feature.CTeWeb;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Common.Utils.source.Http.CTe.Requests;
using Dalnovio.Feature.source.WebApi.exceptions;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.WebApi
{
    /// <summary>
    /// Has no fields. Each public method reads the current session and works with the shared
    /// connection itself.
    /// </summary>
    public class ConfiguracaoAcessoApiService
    {
        /// <summary>
        /// Copies entity fields onto the request one to one and adds a few derived values. Nullable
        /// addresses become null strings, and numero_serie must have a value or .Value throws
        /// InvalidOperationException. numero_externo gets the prefix "os-", so 123 becomes
        /// "os-123".
        /// </summary>
        private GerarCTeRequest ParseEntityToPayload(CTeWebDadosEntity entity)
        {
            var request = new GerarCTeRequest
            {
                numero = entity.numero,
                numero_externo = "os-" + entity.numero_externo,
                emissao = entity.emissao,
                estabelecimento = entity.estabelecimento.ToString(),
                emitente = entity.emitente.ToString(),
                remetente = entity.remetente.ToString(),
                destinatario = entity.destinatario.ToString(),
                df_endereco_entrega = entity.df_endereco_entrega?.ToString(),
                df_endereco_retirada = entity.df_endereco_retirada?.ToString(),
                tomador = entity.tomador.ToString(),
                tipo_tomador = entity.tipo_tomador,
                icms_base_calculo = entity.valor,
                icms_aliquota = entity.aliquota_icms,
                icms_modalidade = entity.icms_modalidade,
                serie = entity.numero_serie.Value,
                cfop = entity.cfop,
                sinal = entity.sinal,
                modalidade_frete = entity.modalidade_frete,
                valor = entity.valor,
                pedagio = entity.pedagio,
                crt = entity.crt,
                tipo_transporte = entity.tipo_transporte,
                municipio_inicio_ibge = entity.municipio_inicio_ibge,
                municipio_fim_ibge = entity.municipio_fim_ibge,
                tenant = entity.tenant,
                carga_valor_total = entity.carga_valor_total,
                carga_produto_predominante = entity.carga_produto_predominante,
                registro_veiculo = entity.registro_veiculo
            };

            // The ICMS value is base times rate over 100, and the base is the valor copied above.
            // For example, valor 1000 and aliquota 12 give 1000 * 12 / 100 = 120.
            request.icms_valor = request.icms_base_calculo * request.icms_aliquota / 100;
            // A new ConfiguracoesController reads the HabilitarIBSCBS flag on every call. When the
            // flag is off, the classification field keeps its default and only the fixed code
            // below is skipped.
            if (new ConfiguracoesController().getConfigurationBool(LocacoesConfig.HabilitarIBSCBS))
            {
                request.ibs_cbs_classificacao_tributaria = "000000";
            }



            var cobranca = new Cobranca()
            {
                forma_pagamento = entity.forma_pagamento.ToString(),
                conta = entity.conta.ToString(),
                valor = entity.valor

            };

            // The due date is today plus one month, as yyyy-MM-dd text. AddMonths clamps to the
            // target month's last day, so the 31st falls back to the 30th or to the end of
            // February.
            var parcela = new Parcela()
            {
                valor = entity.valor,
                percentual = entity.percentual_parcela.ToString(),
                numero = entity.numero_parcela.ToString(),
                vencimento = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd"),
                competencia = entity.emissao
            };

            // Sends one cargo entry counted in units. If the source quantity is fractional, the
            // explicit int cast truncates toward zero, so 2.9 becomes 2.
            var carga = new Carga()
            {
                tipo_unidade = "unidade",
                tipo_medida = "Unidade",
                quantidade = (int)entity.quantidade_itens_nota 
            };

            // chave_nfe always becomes the first NF-e, ahead of any extra keys.
            var nfe = new NFe()
            {
                chave = entity.chave_nfe
            };

            request.nfes = new List<NFe>();

            request.nfes.Add(nfe);

            // demaisChaves must not be null or the foreach throws. Extra keys are added in order
            // and duplicates are not filtered.
            foreach (var chave in entity.demaisChaves)
            {
                nfe = new NFe()
                {
                    chave = chave
                };

                request.nfes.Add(nfe);
            }

            // Every list is created fresh, so the request always has exactly one charge holding
            // one installment and one cargo entry.
            cobranca.parcelas = new List<Parcela>();

            cobranca.parcelas.Add(parcela);

            request.cobrancas = new List<Cobranca>();

            request.cobrancas.Add(cobranca);

            request.cargas = new List<Carga>();

            request.cargas.Add(carga);
            return request;
        }

        /// <summary>
        /// Resolves credentials from the session user's Id formatted as text, then posts the mapped
        /// payload with those same credentials. The reply string is parsed as GerarCTeResponse and
        /// its id is returned as text. Lookup failures, including
        /// AcessoNaoCadastratoWebApiException, propagate to the caller.
        /// </summary>
        public string GerarCTe(CTeWebDadosEntity dadosCte)
        {
            var idUsuario = String.Format("{0}", SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id);

            var configuracaoAcesso = this.GetCredenciaisAcessoApi(idUsuario);


            // Must run before ParseEntityToPayload, which reads tenant from the entity. This also
            // changes the caller's dadosCte object.
            dadosCte.tenant = configuracaoAcesso.tenant;

            var payload = this.ParseEntityToPayload(dadosCte);

            var payloadJson = Newtonsoft.Json.JsonConvert.SerializeObject(payload);

            var responseApi = CTeWebClient.Instance.GerarCTe(configuracaoAcesso.username, configuracaoAcesso.password, configuracaoAcesso.tenant, payload);

            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<GerarCTeResponse>(responseApi);

            return response.id.ToString();
        }

        /// <summary>
        /// Resolves credentials the same way as GerarCTe, with the same alerts and exception, and
        /// returns only the tenant. The tenant is always positive because both queries filter on
        /// tenant &gt; 0.
        /// </summary>
        public int GetTenantAcessoApi()
        {
            var idUsuario = String.Format("{0}", SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id);

            var configuracaoAcesso = this.GetCredenciaisAcessoApi(idUsuario);

            return configuracaoAcesso.tenant;
        }

        /// <summary>
        /// Looks up credentials in two stages on one connection: first by user Guid, then with no
        /// user filter. It returns the row from the first stage that has any rows. When several
        /// rows match, each read overwrites the previous one, so the last row read wins. The
        /// finally block disposes the command and closes the connection on every exit, including
        /// the early returns and the throw.
        /// </summary>
        public ConfiguracaoAcessoEntity GetCredenciaisAcessoApi(String idUsuario)
        {
            // The connection comes from a shared singleton. It is opened here and closed in
            // finally, so it must not already be open on entry, or Open throws.
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();

            ConfiguracaoAcessoEntity acesso = null;
            // Created up front so finally always has a command to dispose, even when Open throws
            // before any query is built.
            NpgsqlCommand command = new NpgsqlCommand();

            try
            {
            conn.Open();

            Guid idusuarioguid;
            // An idUsuario that is not a Guid skips the per-user query and its alert, and goes
            // straight to the general lookup.
            if (Guid.TryParse(idUsuario, out idusuarioguid))
            {
                //Buscar configuração do usuário logado
                var use = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User;
                // The login shown in the alert prefers the user's Descricao, then Codigo, and
                // finally the raw id text.
                string login = string.Empty;
                if (use != null)
                {
                    if (!string.IsNullOrWhiteSpace(use.Descricao)) login = use.Descricao;
                    else if (!string.IsNullOrWhiteSpace(use.Codigo)) login = use.Codigo;
                }
                if (string.IsNullOrWhiteSpace(login)) login = idUsuario;

                String sql = @"select api.username, api.password, api.tenant
                               from ns.configuracaoacessoapi api
                               where api.idusuario = @idusuario and tenant > 0";

                // Each stage builds a new command, so the previous one is disposed first.
                command.Dispose();
                command = new NpgsqlCommand(sql, conn);
                command.Parameters.AddWithValue("@idusuario", idusuarioguid);

                using (var reader = command.ExecuteReader())
                {
                    // HasRows is checked so that an empty result reaches the alert branch instead
                    // of returning null.
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // The casts need username and password to be non-null text and tenant
                            // an int4 column. A NULL or bigint value raises InvalidCastException.
                            acesso = new ConfiguracaoAcessoEntity
                            {
                                username = (String)reader[0],
                                password = (String)reader[1],
                                tenant = (Int32)reader[2]
                            };
                        }
                        return acesso;
                    }
                    else
                    {
                        // The method does not return after the alert. Control continues to the
                        // general query, so credentials from another row may still be used.
                        GUI.AlertMessage("Não foi encontrada Configuração de acesso a API para o usuário " + login + ". Configure em Finanças SQL > Configurações > Acesso API.");
                    }
                }
            }
            // Fallback: any row with a positive tenant, regardless of user. As in the first stage,
            // the last row read is returned.
            String sql2 = @"select api.username, api.password, api.tenant from ns.configuracaoacessoapi api where tenant > 0";

            command.Dispose();
            command = new NpgsqlCommand(sql2, conn);

            using (var reader = command.ExecuteReader())
            {
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        acesso = new ConfiguracaoAcessoEntity
                        {
                            username = (String)reader[0],
                            password = (String)reader[1],
                            tenant = (Int32)reader[2]
                        };
                    }
                    return acesso;
                }
            }

            // Reached only when neither stage found a row. The user sees the alert before the
            // exception propagates.
            GUI.AlertMessage("Não foi encontrada Configuração de acesso a API");
            throw new AcessoNaoCadastratoWebApiException();
            }
            finally
            {
                command.Dispose();
                conn.Close();
            }
        }
    }


    /// <summary>
    /// One credential row. The lookup fills only username, password and tenant, so id and idusuario
    /// stay Guid.Empty.
    /// </summary>
    public class ConfiguracaoAcessoEntity
    {
        public Guid id { get; set; }
        public Guid idusuario { get; set; }
        public String username { get; set; }
        public String password { get; set; }
        public int tenant { get; set; }

    }
}
