/*
 * Records and clears indemnification pendencies on returned contract products, and answers unit
 * and quantity questions from the database. TrataPendencia inserts one treatment row per
 * indemnification inside a transaction, then calls AtualizaPendenciaRetorno. That method clears
 * the return document's pending flag once no flagged indemnification is left without a treatment.
 * Undoing a treatment and inserting or deleting compensations go through APIController calls.
 * RetPorcentagemPerda and RetUnidadePeodutoEnviado share the singleton database connection, and
 * each opens and closes it per call, so the helper has to run before the caller opens it.
 */
namespace Dalnovio.Feature.Contrato
{
    using Configuracoes;
    using Dalnovio.API;
    using Dalnovio.Common.Database;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    using Newtonsoft.Json;
    using Npgsql;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class IndenizacaoController : YodaController<IndenizacaoEntity>
    {
        /// <summary>
        /// Loads the return document's indemnifications that are marked unusable, part swap or
        /// transformation. It keeps those whose indenizacaoretorno is still null and, if none
        /// remain, sets pendencia to false on the DocumentoRetornoEntity and saves it.
        /// </summary>
        public void AtualizaPendenciaRetorno(Guid documento_retorno)
        {
            List<IndenizacaoEntity> indenizacaos = base.RetriveAll(t => (t.documentoretorno_id == documento_retorno) && ((t.inutilizado == true) || ((t.troca_peca == true) || (t.transformacao == true))), null, false);
            List<IndenizacaoEntity> list2 = indenizacaos.Where<IndenizacaoEntity>(delegate (IndenizacaoEntity t) {
                Guid? indenizacaoretorno = t.indenizacaoretorno;
                return !indenizacaoretorno.HasValue;
            }).ToList<IndenizacaoEntity>();
            // Example: three flagged items that all have a treatment give an empty list, so the
            // flag is cleared. A return with no flagged items at all also gives an empty list and
            // is cleared in the same way.
            if (list2.Count == 0)
            {
                YodaRepository<DocumentoRetornoEntity> repository = new YodaRepository<DocumentoRetornoEntity>(false);
                var base2 = repository.Set<DocumentoRetornoEntity>();
                // FirstOrDefault's result is used without a check, so a DocumentoRetornoEntity
                // must exist for the given id.
                DocumentoRetornoEntity entity = base2.FirstOrDefault<DocumentoRetornoEntity>(t => t.documentoretorno == documento_retorno);
                entity.pendencia = false;
                repository.SaveChanges();
            }
        }

        public void DesfazerTratamento(Guid documento_retorno, TipoPendencia tipo)
        {
            using (APIController controller2 = new APIController())
            {
                IndenizacaoEntity entity = new IndenizacaoEntity
                {
                    documentoretorno_id = documento_retorno
                };
                // The undo request carries only the return document id and the enum member's name
                // as text; any error reported by the API is raised as an exception with the API's
                // message.
                DesfazTratamentoPendenciaAPI document = new DesfazTratamentoPendenciaAPI();
                document.documentoretorno_id = documento_retorno;
                document.tipo = tipo.ToString();
                APIResultSet set = controller2.ExecuteAPI(document);
                if (set.HasError())
                    throw new Exception(set.Mensagem);
            }
        }
        /// <summary>
        /// Converts the compensation into its delete payload and runs it. The APIController is
        /// disposed before returning, and errors come back in the result set rather than as
        /// exceptions.
        /// </summary>
        public APIResultSet DeletCompensacao(CompensacaoEntity Comp)
        {
            APIResultSet set;
            using (APIController controller = new APIController())
            {
                set = controller.ExecuteAPI(Comp.ParserToCompensacaoExcluirAPI());
            }
            return set;
        }

        /// <summary>
        /// Same flow as DeletCompensacao, but with the insert payload.
        /// </summary>
        public APIResultSet InsertCompensacao(CompensacaoEntity Comp)
        {
            APIResultSet set;
            using (APIController controller = new APIController())
            {
                set = controller.ExecuteAPI(Comp.ParserToCompensacaoNovoAPI());
            }
            return set;
        }

        /// <summary>
        /// Converts the quantity from the unit the contract's product was ordered in to the unit
        /// with code 'PC', using the estoque.converter_unidade database function. It returns the
        /// converted value, or 0 when the function yields no row.
        /// </summary>
        public double RetPorcentagemPerda(Guid contrato, Guid produto, double quantidade)
        {
            double num;
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            NpgsqlCommand command = new NpgsqlCommand();
            NpgsqlDataReader reader = null;
            try
            {
                // Runs before Open on this method's connection; the helper opens the same shared
                // connection itself and closes it before returning.
                Guid unidadepedido = this.RetUnidadePeodutoEnviado(contrato, produto);
                Guid unidadePC = new Guid();
                unidadePC = Guid.Empty;
                conn.Open();
                // If no 'PC' unit exists, unidadePC stays Guid.Empty and that value is passed to
                // the conversion function.
                string commandText = "select unidade from estoque.unidades where codigo = 'PC'";
                command = new NpgsqlCommand(commandText, conn);
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    unidadePC = (Guid)reader[0];
                }
                reader.Close();
                // The quantity is inlined as text, and commas become dots so a locale with a
                // decimal comma still gives a SQL number: 2,5 is sent as 2.5.
                commandText = "select estoque.converter_unidade('" + produto.ToString() + "'," + quantidade.ToString().Replace(",", ".") + ",'" + unidadepedido.ToString() + "','" + unidadePC.ToString() + "')";
                command = new NpgsqlCommand(commandText, conn);
                reader = command.ExecuteReader();
                num = 0.0;
                if (reader.Read())
                {
                    num = Convert.ToDouble(reader[0]);
                }
            }
            catch (Exception exception1)
            {
                throw exception1;
            }
            finally
            {
                // reader is null if the failure happened before the first ExecuteReader, so it is
                // only closed when it was opened.
                if (reader != null)
                {
                    reader.Close();
                }
                conn.Close();
            }
            return num;
        }

        /// <summary>
        /// Finds the unit of the document items on proposals linked to the contract's business
        /// whose product category matches this product's category. It returns the first row read,
        /// with no ordering, so the pick among several distinct units is arbitrary; it returns
        /// Guid.Empty when there is no match.
        /// </summary>
        public Guid RetUnidadePeodutoEnviado(Guid contrato, Guid produto)
        {
            Guid empty;
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            NpgsqlDataReader reader = null;
            try
            {
                conn.Open();
                string[] strArray1 = new string[] { "select distinct object_unidade\r\n                     from ns.documentositens doc\r\n                     join crm.negociospropostas np on np.propostaopcao = doc.id_documento_associado\r\n                     join crm.negocios neg on neg.documento = np.documento\r\n                     where neg.id_contrato = '", contrato.ToString(), "' and object_categoriaproduto = (select categoriadeproduto from estoque.produtos where produto = '", produto.ToString(), "')" };
                string commandText = string.Concat(strArray1);
                NpgsqlCommand command = new NpgsqlCommand(commandText, conn);
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    empty = (Guid)reader[0];
                }
                else
                {
                    empty = Guid.Empty;
                }
            }
            catch (Exception exception1)
            {
                throw exception1;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                conn.Close();
            }
            return empty;
        }

        /// <summary>
        /// Adds one IndenizacaoRetornoEntity per given indemnification, each with a new id and
        /// copying retornoproduto, total and desconto. All rows are saved and committed in one
        /// transaction, so either all of them are stored or none are.
        /// </summary>
        public void TrataPendencia(List<IndenizacaoEntity> Indenizacao, Guid documento_retorno)
        {
            YodaRepository<IndenizacaoRetornoEntity> repository = new YodaRepository<IndenizacaoRetornoEntity>(false);
            try
            {
                var indenizacaoRetorno = repository.Set<IndenizacaoRetornoEntity>();
                repository.Database.BeginTransaction();
                foreach (IndenizacaoEntity local1 in Indenizacao)
                {
                    IndenizacaoRetornoEntity entity = new IndenizacaoRetornoEntity
                    {
                        indenizacaoretorno = Guid.NewGuid(),
                        retornoproduto_id = local1.retornoproduto,
                        total = local1.total,
                        desconto = local1.desconto
                    };
                    indenizacaoRetorno.Add(entity);
                }
                repository.SaveChanges();
                repository.Database.CurrentTransaction.Commit();
                // The pending flag is re-evaluated only after the commit, through a separate
                // repository, so it sees the stored rows.
                this.AtualizaPendenciaRetorno(documento_retorno);
            }
            catch (Exception exception1)
            {
                repository.Database.CurrentTransaction.Rollback();
                throw exception1;
            }
        }

        public IndenizacaoController()
        {
        }
    }
}
