/*
 * Gathers contract operations for the desktop side. Some methods turn an entity or request into a
 * call through a short-lived APIController and return or act on its APIResultSet. Others read
 * YodaRepository rows filtered by contract id, and two run parameterized SQL through the shared
 * YodaSqlConstructorSingleton. No state is kept between calls, and each method opens its own API
 * controller or repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

using Dalnovio.API;

using Dalnovio.Common.Utils;

using System.Data;
using Npgsql;
using NpgsqlTypes;

namespace Dalnovio.Feature.Contrato
{
    public class ContratoController : YodaController<ContratoEntity>
    {
        /// <summary>
        /// Converts the contract with ParserToContratoDesprocessarAPI and hands back the result set
        /// without checking its code.
        /// </summary>
        public APIResultSet Desprocessar(ContratoEntity a_entity)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI(a_entity.ParserToContratoDesprocessarAPI());
            }
        }

        /// <summary>
        /// Sends the caller's ready-built request straight to the API, so the caller must fill
        /// every field it needs.
        /// </summary>
        public APIResultSet CriaItensContrato(ItemContratoPorCategoriaAPI item)
        {
            using (APIController api = new APIController())
            {
                return api.ExecuteAPI(item);
            }

        }

        public APIResultSet DesfzerEnvio(EnvioProdutoEntity item)
        {

             using (APIController api = new APIController())
                {
                    return new APIResultSet();
                }

        }

        /// <summary>
        /// Loads every IndenizacaoRfcEntity row of the contract and then drops rows with qtd_total
        /// zero or below, in memory.
        /// </summary>
        public List<IndenizacaoRfcEntity> ListaItensIndenizacao(Guid contrato)
        {
            YodaRepository<IndenizacaoRfcEntity> Repositorio = new YodaRepository<IndenizacaoRfcEntity>(true);

            List<IndenizacaoRfcEntity> itens = Repositorio.RetriveAll(a => a.contrato == contrato,null,false);

            itens = itens.Where(x => x.qtd_total > 0).ToList();

            return itens;
        }

        public List<String> ListaNotasRetorno(Guid contrato) {
            YodaRepository<DocumentoRetornoEntity> Repositorio = new YodaRepository<DocumentoRetornoEntity>(true);

            List<DocumentoRetornoEntity> itens = Repositorio.RetriveAll(a => a.contrato_id == contrato,y => y.nota_retorno,false);

            List<String> retorno = new List<string>();

            // Null and empty nota_retorno values are dropped. A contract with no numbered return
            // notes yields an empty list, not null.
            retorno = itens.Where(a => a.nota_retorno != null && a.nota_retorno != "").Select(a => a.nota_retorno).ToList();

            return retorno;
        }

        public void GravaDiasIsencao(DiasIsencaoCobrancaEntity Isencao)
        {
            try {
                var entity = new DiasIsencaoCobrancaEntity();

                YodaRepository<DiasIsencaoCobrancaEntity> isencao = new YodaRepository<DiasIsencaoCobrancaEntity>(false);
                // An existing record for Isencao.contrato_id decides between the Novo and Alterar
                // requests. Either way the data sent comes from the passed Isencao, not from the
                // stored row.
                entity = isencao.RetriveOne(a => a.contrato_id == Isencao.contrato_id);

                APIResultSet retornoda = new APIResultSet();
                using (APIController api = new APIController())
                {
                    if (entity == null)
                        retornoda = api.ExecuteAPI(Isencao.ParserToDiasIsencaoCobrancaNovoAPI());
                    else
                        retornoda = api.ExecuteAPI(Isencao.ParserToDiasIsencaoCobrancaAlterarAPI());
                }

                // Any code other than "OK" becomes an exception carrying the API message, so
                // callers detect failure only by catching.
                if (retornoda.Codigo != "OK")
                    throw new Exception(retornoda.Mensagem);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public List<String> ListaNotasRemessa(Guid contrato)
        {
            YodaRepository<DocumentoEnvioEntity> Repositorio = new YodaRepository<DocumentoEnvioEntity>(false);

            List<DocumentoEnvioEntity> itens = Repositorio.RetriveAll(a => a.contrato_id == contrato,y => y.nota_remessa,false);

            List<String> retorno = new List<string>();

            // Applies the same null-or-empty filtering as ListaNotasRetorno, here to nota_remessa.
            retorno = itens.Where(a => a.nota_remessa != null && a.nota_remessa != "").Select(a => a.nota_remessa).ToList();

            return retorno;
        }

        public bool PodeEnviar(Guid contrato)
        {
            var rep = new YodaRepository<AnexosModulosEntity>(false);
            // Returns true only when an attachment's tipo matches the codigo of a
            // TipoAnexoContratoEntity of the current business group that has libera_envio set. For
            // example, attachments of types A and B, where only B is marked libera_envio for the
            // group, give qtde 1 and true. No attachments or no session returns false before types
            // are read.
            var anexos = rep.RetriveAll(x => x.id_modulodoanexo == contrato);
            if (anexos.Count == 0)
                return false;

            var session = SimpleSingleton<Dalnovio.Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
            if (session == null)
            {
                return false;
            }
            Guid t_grupo = session.id;

            var rep1 = new YodaRepository<TipoAnexoContratoEntity>(false);
            var tiposContratos = rep1.RetriveAll(x => x.id_grupoempresarial == t_grupo);

            int qtde = anexos.Join(tiposContratos, anexo => anexo.tipo, tipo => tipo.codigo, (anexo, tipo) => new { anexo, tipo })
                .Where(a => a.tipo.libera_envio)
                .Select(a => a.anexo).Count();

            if (qtde > 0)
                return true;

            return false;
        }

        public void AtualizaProcessamento(int mes, int ano, Guid contrato)
        {
            AtualizaProximoProcessamento atual = new AtualizaProximoProcessamento();
            atual.mes = mes;
            atual.ano = ano;
            atual.contrato = contrato;
            APIResultSet result;
            using (APIController api = new APIController())
            {
                result = api.ExecuteAPI(atual);
            }

            // Nothing is returned. The outcome reaches the user only through GUI.ErrorMessage or
            // GUI.InfoMessage, so callers cannot branch on it.
            if (result.HasError())
            {
                GUI.ErrorMessage(result.Mensagem);
            }
            else
            {
                GUI.InfoMessage(result.Mensagem);
            }
        }

        public Boolean ContratoPodeTrocarPrestador (Guid IdContrato)
        {
            string sql = $@"SELECT nop.usatrocaprestador
                FROM crm.negocios n
                JOIN crm.negociosoperacoes nop
                    ON nop.proposta_operacao = n.id_operacao
                WHERE n.id_contrato = @id_contrato";
            // When the query finds no row, DefaultIfEmpty supplies one row holding false, so a
            // contract with no linked negocio answers false. Otherwise the first row's
            // usatrocaprestador is cast to bool.
            List<Tuple<string, object>> result = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(sql,
                new NpgsqlParameter { ParameterName = "id_contrato", Value = IdContrato, NpgsqlDbType = NpgsqlDbType.Uuid }).DefaultIfEmpty(new List<Tuple<string, object>> { new Tuple<string, object>("usatrocaprestador", false) }).FirstOrDefault();
            return (bool)result[0].Item2;
        }

        public Boolean OSdeContratoDeTransferencia (Guid IdOS)
        {
            string sql = $@"SELECT contrato.perfilcontrato
                FROM servicos.ordensservicos os
                JOIN crm.negocios neg
                    ON neg.documento = os.negocio_id
                JOIN financas.contratos contrato
                    ON contrato.contrato = neg.id_contrato
                WHERE os.ordemservico = @id_os";
            // The fallback row holds an empty string, so the method is true only when the first
            // row's perfilcontrato is exactly "T".
            List<Tuple<string, object>> result = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(sql,
                new NpgsqlParameter { ParameterName = "id_os", Value = IdOS, NpgsqlDbType = NpgsqlDbType.Uuid }).DefaultIfEmpty(new List<Tuple<string, object>> { new Tuple<string, object>("perfilcontrato", "") }).FirstOrDefault();
            return (string)result[0].Item2 == "T";
        }

    }

}
