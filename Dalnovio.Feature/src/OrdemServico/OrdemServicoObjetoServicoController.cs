/*
 * Reads and writes the equipment rows of service orders. Lookups by ID go through the base
 * controller and then get the number of the latest linked expedition order, while insert, update
 * and delete hand the entity's request object to a short-lived APIController. The other methods
 * query the database directly with interpolated SQL. One lists the order's rows still lacking a
 * fiscal document of the sign the order's category selects, and two answer yes-or-no checks, each
 * opening its own connection from the shared singleton and disposing it before returning.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;
using System.Collections.Generic;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using System.Linq;
using Dalnovio.Feature.OrdemExpedicao;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoObjetoServicoController : YodaController<OrdemServicoObjetoServicoEntity>
    {
        /// <summary>
        /// Returns null unchanged when the base lookup finds nothing; otherwise it fills
        /// numero_ordemexpedicao and returns the same entity.
        /// </summary>
        public override OrdemServicoObjetoServicoEntity RetriveByID(OrdemServicoObjetoServicoEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);

            if (a_entity == null)
            {
                return a_entity;
            }

            this.IncluirOrdemDeExpedicao(a_entity);

            return a_entity;
        }

        /// <summary>
        /// Fills numero_ordemexpedicao from the expedition order whose item most recently touched
        /// this row; when no item or no matching order exists, the field keeps its previous value.
        /// </summary>
        public void IncluirOrdemDeExpedicao(OrdemServicoObjetoServicoEntity a_entity)
        {
            OrdemExpedicao.OrdemExpedicaoController OrdemExpedicaoController = new OrdemExpedicaoController();
            OrdemExpedicaoItemController OrdemExpedicaoItemController = new OrdemExpedicaoItemController();
            // Among all expedition items pointing at this row, keeps the one with the latest
            // lastupdate, or null if there is none.
            var OrdemExpedicaoItem = OrdemExpedicaoItemController.RetriveAll(x => x.ordemservicoobjetoservico == a_entity.ordemservicoobjetoservico, null, false)
                .OrderByDescending(x => x.lastupdate).FirstOrDefault();
            if (OrdemExpedicaoItem != null)
            {
                // Item and order are linked through their shared ra value; the order's numero is
                // stored on the entity as a string.
                OrdemExpedicaoEntity OrdemExpedicao = OrdemExpedicaoController.RetriveOne(x => x.ra == OrdemExpedicaoItem.ra);
                if (OrdemExpedicao != null)
                {
                    a_entity.numero_ordemexpedicao = OrdemExpedicao.numero.ToString();
                }
            }
        }

        /// <summary>
        /// Insert, Update and Delete share one pattern: build the request object with the entity's
        /// parser and execute it through a controller that is disposed when the call ends.
        /// </summary>
        public APIResultSet Insert(OrdemServicoObjetoServicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoObjetoServicoNovoAPI());
            }
        }

        public APIResultSet Update(OrdemServicoObjetoServicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoObjetoServicoAlterarAPI());
            }
        }

        public APIResultSet Delete(OrdemServicoObjetoServicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoObjetoServicoExcluirAPI());
            }
        }

        /// <summary>
        /// Lists the order's equipment still needing a fiscal invoice. The connection is opened
        /// here and, with the reader and command, released before this method returns.
        /// </summary>
        public List<OrdemServicoObjetoServicoEntity> RetornaItensParaDANFE(OrdemServicoEntity Ordemservico, bool a_invertida)
        {
            //Abre a busca
            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            // Declared before the try so the finally block can reach them; rdr stays null until
            // the query runs, which is why the finally block checks it.
            NpgsqlCommand cmd = new NpgsqlCommand();
            NpgsqlDataReader rdr = null;
            try
            {

            conn.Open();

            string sql;

            // The category decides which document sign the normal query excludes. A delivery
            // category (Entrega, EntregaTroca or TransferenciaEntrega) gives "0", and any other,
            // e.g. Retirada, gives "1". The inverted query does not use this value.
            OrdemServicoCategoriaEntity ordemServicoCategoria = new OrdemServicoCategoriaController().RetriveOne(x=> x.os_categoria == Ordemservico.os_categoria);
            var sinalBuscado =  ordemServicoCategoria.isEntrega_v2() ? "0": "1";

            var os = (Ordemservico.ordemservico.ToString()).ToQuotedStr();
            // Inverted mode: inner joins keep only rows that already have a fiscal document line,
            // and the NOT IN drops any row linked to a document of sign 1, so only rows whose
            // documents all have another sign remain. Cancellation is not checked here, and the
            // fifth column carries the document's sign.
            if (a_invertida)
            {
             sql = $@"select distinct 
                              osos.ordemservicoobjetoservico
                            , p.codigo
                            , p.especificacao
                            , COALESCE(obs.numero_serie, '') as equipamento
                        	, nota_sinal_original.sinal original
                        from servicos.ordensservicosobjetosservicos osos  
                        	join estoque.produtos p on (p.produto = osos.produto_id)  
                        	join ns.df_linhas df_linha_original 	    on (df_linha_original.idorigemlinha = osos.ordemservicoobjetoservico )  
                        	join ns.df_docfis nota_sinal_original 	    on (nota_sinal_original.id = df_linha_original.id_docfis)  
					        left join estoque.ra_itens ri 		        on ( ri.ordemservicoobjetoservico = osos.ordemservicoobjetoservico )
					        left join servicos.objetosservicosbase obs  on ( obs.objetoservicobase = COALESCE(osos.objetoservicobase_id, ri.objetoservicobase) )
                        where osos.ordemservico_id = {os}
                        and osos.ordemservicoobjetoservico 
                        not in (
                        			select distinct 
                              			osos.ordemservicoobjetoservico
                        			from servicos.ordensservicosobjetosservicos osos  
                        				join estoque.produtos p on (p.produto = osos.produto_id)  
                         				join ns.df_linhas df_linha_original 	on (df_linha_original.idorigemlinha = osos.ordemservicoobjetoservico )  
                         				join ns.df_docfis nota_sinal_original 	on (nota_sinal_original.id = df_linha_original.id_docfis and nota_sinal_original.sinal = 1)  
                        			where osos.ordemservico_id = {os}
                        		)"
                        ;
            }else{
                // Normal mode: returns every row of the order that has no linked, uncancelled
                // document of sinalBuscado (cancelado false or null and situacao not 15) and no
                // associated return document; the fifth column is always null.
                sql = $@"select distinct
                        	osos.ordemservicoobjetoservico,
                        	p.codigo,
                        	p.especificacao,
                            COALESCE(obs.numero_serie, '') as equipamento,
                        	null::uuid as sinal
                        from servicos.ordensservicosobjetosservicos osos
                        join estoque.produtos p on (p.produto = osos.produto_id)
                        left join estoque.ra_itens ri 		        on ( ri.ordemservicoobjetoservico = osos.ordemservicoobjetoservico )
					    left join servicos.objetosservicosbase obs  on ( obs.objetoservicobase = COALESCE(osos.objetoservicobase_id, ri.objetoservicobase) )
                        where osos.ordemservico_id = {os}
                        and not exists (
                        		select 1
                        		from ns.df_linhas dl
                        		join ns.df_docfis nf on (nf.id = dl.id_docfis)
                        		where dl.idorigemlinha = osos.ordemservicoobjetoservico
                        		and nf.sinal = {sinalBuscado}
                        		and coalesce(nf.cancelado, false) = false
                        		and nf.situacao <> 15 /*cancelado*/
                        )
                        and osos.id_docfis_retorno_associada is null
                         ";
            }

            cmd = new NpgsqlCommand(sql, conn);

            rdr = cmd.ExecuteReader();

            List<OrdemServicoObjetoServicoEntity> ordensServicoObjetosServico = new List<OrdemServicoObjetoServicoEntity>();

            // Only the first four columns are read, so each entity gets just its key, product code
            // and description, and serial number. DISTINCT in the SQL collapses repeated rows from
            // the reception-item join.
            while (rdr.Read())
            {
                OrdemServicoObjetoServicoEntity ordemServicoObjetoServico = new OrdemServicoObjetoServicoEntity();
                ordemServicoObjetoServico.ordemservicoobjetoservico = (System.Guid)rdr[0];
                ordemServicoObjetoServico.Produto = new ProdutoEntity();
                ordemServicoObjetoServico.Produto.codigo = (string)rdr[1];
                ordemServicoObjetoServico.Produto.especificacao = (string)rdr[2];
                // The SQL coalesces the serial number to '', so this cast never meets DBNull. The
                // asset comes from the row's own objetoservicobase_id, or from its reception item
                // when that is null.
                ordemServicoObjetoServico.Ativo = new BaseAtivoEntity() { numero_serie  = (string)rdr[3] };

                ordensServicoObjetosServico.Add(ordemServicoObjetoServico);
            }

            rdr.Close();

            return ordensServicoObjetosServico;
            }
            finally
            {
                // Runs on both return and exception, disposing the reader, then the command, then
                // the connection.
                if (rdr != null) rdr.Dispose();
                cmd.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// True only when this row has a separated reception item (data_separado set) whose status,
        /// read as 0 when null, is not 9, inside a reception whose documento is this order and
        /// whose sign is 1.
        /// </summary>
        public bool PassouPelaRecepcao(System.Guid ordemservicoobjetoservico, System.Guid ordemservico)
        {
            bool passou = false;

            using (var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
            {
                conn.Open();

                var cmd = new NpgsqlCommand($@"
                    select exists (
                        select 1
                        from estoque.ra_itens ri
                        join estoque.ra r on r.ra = ri.ra
                        where ri.ordemservicoobjetoservico = {ordemservicoobjetoservico.ToQuotedStr()}
                          and r.documento = {ordemservico.ToQuotedStr()}
                          and r.sinal = 1
                          and ri.data_separado is not null
                          and coalesce(ri.status, 0) <> 9
                    )", conn);

                var result = cmd.ExecuteScalar();
                // EXISTS yields a boolean; a null or DBNull result is treated as false rather than
                // cast.
                passou = (result != null
                          && result != System.DBNull.Value
                          && (bool)result);
            }

            return passou;
        }

        /// <summary>
        /// True when the row that this one names in ordemservicoobjetoservico_origem has
        /// situacao_entregaretirada 2; a row without an origin, or an unknown key, gives false.
        /// </summary>
        public bool EntregaOrigemNaoEntregue(System.Guid ordemservicoobjetoservico)
        {
            bool nao = false;

            using (var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
            {
                conn.Open();

                var cmd = new NpgsqlCommand($@"
                    select exists (
                        select 1
                        from servicos.ordensservicosobjetosservicos ret
                        join servicos.ordensservicosobjetosservicos ent
                          on ent.ordemservicoobjetoservico = ret.ordemservicoobjetoservico_origem
                        where ret.ordemservicoobjetoservico = {ordemservicoobjetoservico.ToQuotedStr()}
                          and ent.situacao_entregaretirada = 2
                    )", conn);

                var result = cmd.ExecuteScalar();
                nao = (result != null
                       && result != System.DBNull.Value
                       && (bool)result);
            }

            return nao;
        }
    }
}
