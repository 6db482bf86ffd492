/*
 * Serves FaturaLocacao viewing and listing. Two methods start an external Financas executable from
 * the installation path, passing session and document values as one space-separated argument
 * string. retornaFaturas reads the not-yet-numbered faturas of an establishment straight from
 * PostgreSQL. It maps each row by column position into FaturaLocacaoEntity and releases the
 * connection, command and reader in a finally block.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;

namespace Dalnovio.Feature.Contrato
{
    public class FaturaLocacaoController : YodaController<FaturaLocacaoEntity>
    {
        public void VisualizarFatura(Guid titulo, int? layoutFaturaLocacao)
        {
            var config = new ConfiguracoesController();
            var caminhoInstalacao = config.RetornaPathInstalacao();
            string user;
            string senha;

            var applicationApp = caminhoInstalacao + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(ApplicationTypeExe.Financas_temporario);

            string processInfo = caminhoInstalacao + "Arquivos" + @"\Fatura_Locacao\";

            user = " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo;
            senha = " " + MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password);

            // User and senha already carry a leading space, so the arguments come out as
            // FATURA_LOCACAO, user code, decoded password, database, title id and layout,
            // separated by single spaces. A null layout prints as an empty string and leaves a
            // trailing space.
            processInfo = $"FATURA_LOCACAO" + user + senha + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " + titulo.ToString()+" "+ layoutFaturaLocacao.ToString();
            Carregando carregando = new Carregando();
            carregando.Show();
            Process p = Process.Start(applicationApp, processInfo);
            // Process.Start returns once the process is launched, not when it exits, so Carregando
            // is visible only during the launch.
            carregando.Close();

        }

        /// <summary>
        /// Starts the same executable with the same argument string as VisualizarFatura.
        /// </summary>
        public void VisualizarDemonstrativo(Guid titulo, int? layoutFaturaLocacao)
        {
            var config = new ConfiguracoesController();
            var caminhoInstalacao = config.RetornaPathInstalacao();
            string user;
            string senha;

            var applicationApp = caminhoInstalacao + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(ApplicationTypeExe.Financas_temporario);

            string processInfo = caminhoInstalacao + "Arquivos" + @"\Fatura_Locacao\";

            user = " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo;
            senha = " " + MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password);

            processInfo = $"FATURA_LOCACAO" + user + senha + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " + titulo.ToString() + " " + layoutFaturaLocacao.ToString();
            Carregando carregando = new Carregando();
            carregando.Show();
            Process p = Process.Start(applicationApp, processInfo);
            carregando.Close();
        }

        internal List<FaturaLocacaoEntity> retornaFaturas(Guid estabelecimento)
        {
            List<FaturaLocacaoEntity> retorno = new List<FaturaLocacaoEntity>();
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            NpgsqlCommand cmd = new NpgsqlCommand();
            NpgsqlDataReader res = null;
            // Open runs before the try, so a failing Open propagates without reaching the finally.
            // Once it is open, the finally always closes it.
            conn.Open();
            try
            {
            // t_baixas keeps the latest baixa date per title linked to a PRE fatura with sinal 0.
            // The LEFT JOIN keeps titles with no baixa and leaves their date null. Titles must
            // have a vencimento, and those not in situacao 1 pass only when
            // podegerarfaturatituloaberto is true. The fatura must have no situacao or numero '-'.
            // Rows are ordered by latest baixa first, titles without baixa last, then by
            // vencimento descending.
            string sql = $@"


                    WITH t_baixas as (

	                    SELECT b.id_titulo, max(b.data) as data
	                    FROM financas.baixas b
	                    JOIN financas.titulos t on (b.id_titulo = t.id)
	                    JOIN ns.df_servicos servicos ON (t.id = servicos.titulo)
	                    JOIN ns.df_docfis fatura on  ( servicos.id_docfis = fatura.id)
	                    WHERE fatura.modelo::text = 'PRE'::text and t.sinal = 0
	                    GROUP BY 1
                    )
                    select distinct
                   CASE
                        WHEN fatura.numero::text = '-'::text THEN '-'::text
                        ELSE lpad(fatura.numero::text, 6, '0'::text)
                    END AS ""t1.numero_mascarado"",
                    fatura.id AS ""t1.id"",
                    fatura.numero AS ""t1.numero"",
                    fatura.emissao AS ""t1.emissao"",
                    titulo.valor AS ""t1.valor"",
                    cliente.nome AS ""t1.cliente"",
                    CASE
                        WHEN titulo.situacao = 3 OR fatura.situacao = 13 THEN 'Cancelado'::text
                        WHEN fatura.numero::text = '-'::text THEN 'Não Emitido'::text
                        ELSE 'Emitido'::text
                    END AS ""t1.situacao"",
                    contrato.codigo AS ""t1.contrato_codigo"",
                    contrato.contrato AS ""t1.contrato"",
                    titulo.vencimento AS ""t1.vencimento"",
                    CASE
                        WHEN titulo.situacao = 0 THEN 'Aberto'::text
                        WHEN titulo.situacao = 1 AND id_renegociacao_gerada is not null THEN 'Quitado(Renegociado)'::text

                        WHEN titulo.situacao = 1 AND id_renegociacao_gerada is null THEN 'Quitado'::text
                        WHEN titulo.situacao = 2 THEN 'Em Débito'::text
                        WHEN titulo.situacao = 3 THEN 'Cancelado'::text
                        ELSE 'Outros'::text
                    END AS ""t1.situacao_titulo"",
                    titulo.numero AS ""t1.numero_titulo"",
                    titulo.id AS ""t1.id_titulo"",
                    pedido.id_operacao AS ""t1.tiponegocio"",
                    fatura.id_estabelecimento AS ""t1.id_estabelecimento"",
                    baixa.data as ""t1.data_ultima_baixa"" 

                    FROM ns.df_servicos t1

                    JOIN ns.df_docfis fatura
                        ON (fatura.id = t1.id_docfis)
                        AND (fatura.modelo = 'PRE')

                    JOIN financas.titulos titulo
                        ON titulo.id = t1.titulo

                    JOIN ns.pessoas cliente
                        ON cliente.id = titulo.id_pessoa

                    JOIN financas.contratos contrato
                        ON contrato.contrato = t1.contrato

                    JOIN crm.negociospropostas proposta
                        ON proposta.propostaopcao = contrato.id_proposta

                    JOIN crm.negocios pedido
                        ON pedido.documento = proposta.documento

                    JOIN crm.negociosoperacoes areanegocio
                        ON pedido.id_operacao = areanegocio.proposta_operacao

                    LEFT JOIN  t_baixas baixa 
                        ON baixa.id_titulo = titulo.id

                    WHERE 
                        titulo.vencimento is not null
                        and not ( not coalesce(areanegocio.podegerarfaturatituloaberto,false) and titulo.situacao <> 1 /*quitado*/ )
                        and (fatura.situacao is null or fatura.numero::text = '-'::text)
                        and fatura.id_estabelecimento = @estabelecimento ORDER BY baixa.data desc NULLS LAST, titulo.vencimento desc ;
";

            cmd = new NpgsqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("estabelecimento", estabelecimento);

            res = cmd.ExecuteReader();


            // Columns are read by position, so the SELECT order is binding: 1 fatura id, 4 valor,
            // 7 contrato_codigo, 9 vencimento, 11 numero_titulo, 15 data_ultima_baixa. Inserting
            // or moving a column before these shifts every index.
            while (res.Read())
            {
                FaturaLocacaoEntity temp = new FaturaLocacaoEntity();
                temp.id = (Guid)res[1];
                temp.contrato_codigo = res.GetString(7);
                temp.valor = Convert.ToDecimal(res[4]);
                temp.numero_titulo = (string)res[11];
                // Vencimento and data_ultima_baixa are copied only when not DBNull and otherwise
                // keep the entity's default. Data_ultima_baixa is DBNull for every title without a
                // baixa.
                if (res[9] != DBNull.Value)
                {
                    temp.vencimento = (DateTime)res[9];
                }
                if (res[15] != DBNull.Value)
                {
                    temp.data_ultima_baixa = (DateTime)res[15];
                }
                retorno.Add(temp);
            }

            res.Close();
            return retorno;
            }
            finally
            {
                // The reader is closed again here through ?. to cover the exception path. Res
                // stays null, and cmd is the empty initial command, if failure comes before they
                // are replaced.
                res?.Close();
                cmd.Dispose();
                conn.Close();
            }
        }
    }
}
