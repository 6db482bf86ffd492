/*
 * Reads and writes the monitor's data and reports progress, switching behaviour on
 * GerenteParametro.Sistema. When it is 0, events, errors and received notes go into PostgreSQL
 * tables, each insert in its own connection and transaction. When it is 1, the establishment comes
 * from parameters, and events and notes are printed as one-line JSON messages on standard output.
 * The starting NSU comes from a parameter or, failing that, from the newest stored note. So notes
 * saved with their creation time feed the next run's starting point.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Text;
using Devart.Data.PostgreSql;
namespace welbeRo.Classes
{
    class DaoDocZipNF
    {
        private String string_conexao;

        public DaoDocZipNF()
        {
            string_conexao = GerenteParametro.string_conexao;
        }

        /// <summary>
        /// Turns the XML text into a blob holding the bytes the StreamWriter produced. ReadBytes
        /// copies those raw bytes as written, so the blob holds the writer's default UTF-8 encoding
        /// of the text.
        /// </summary>
        private PgSqlBlob RetornaBlob(string xml)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            try
            {
                sw.Write(xml);
                // Flushing pushes the buffered text into the stream, and the rewind lets the whole
                // length be read back from the start; without both, the read would come back short
                // or empty.
                sw.Flush();
                ms.Seek(0, SeekOrigin.Begin);
                BinaryReader br = new BinaryReader(ms, System.Text.Encoding.Unicode);
                return new PgSqlBlob(br.ReadBytes((int)ms.Length));
            }
            finally
            {
                // Disposing the writer also closes the memory stream; the bytes were already read
                // out into a separate array.
                sw.Dispose();
            }
        }

        /// <summary>
        /// Returns the NSU to resume from. A configured value wins, padded with zeros to 15 digits:
        /// "123" becomes "000000000000123". Otherwise it is the NSU of the establishment's most
        /// recently created note row, or "0" when there is none.
        /// </summary>
        public string UltimoNSU()
        {
            string id = GerenteParametro.id_estabelecimento;
            String nsu = GerenteParametro.nsu;
            if (nsu != "") return nsu.PadLeft(15, '0');
            using (PgSqlConnection con = GerenteConexao.GetConexao())
            {
                using (var exec = con.CreateCommand())
                {
                    con.Open();
                    exec.CommandText = "select nsu from ns.notas_monitor_multinotas where id_estabelecimento = :id_estabelecimento order by data_criacao desc limit 1";
                    exec.Parameters.Add("id_estabelecimento", id);

                    PgSqlDataReader myReader = exec.ExecuteReader();
                    string nsuResult = "0";
                    if (myReader.HasRows)
                    {
                        // Order and limit leave at most one row, so this loop reads just that one.
                        while (myReader.Read())
                        {
                            nsuResult = myReader["nsu"].ToString();
                        }
                    }

                    myReader.Close();
                    return nsuResult;
                }
            }
        }

        /// <summary>
        /// Finds the establishment's CNPJ and the code the request sends as cUFAutor. With Sistema
        /// 1, both come from parameters with a fixed code and no database access. Otherwise the
        /// CNPJ joins the root and order columns, and the code is the first two characters of the
        /// ibge column. No matching row gives an Estabelecimento with its fields left at their
        /// defaults.
        /// </summary>
        public Estabelecimento RecuperarEstabelecimento()
        {
            if (GerenteParametro.Sistema == 1)
            {
                return new Estabelecimento()
                {
                    cnpj = GerenteParametro.CNPJ,
                    cUfAutor = "33"
                };
            }
            string id = GerenteParametro.id_estabelecimento;
            using (PgSqlConnection con = GerenteConexao.GetConexao())
            {
                con.Open();
                using (var exec = con.CreateCommand())
                {
                    exec.CommandText = "select concat( raizcnpj, ordemcnpj ) as cnpj,  substring( ibge from 1 for 2 ) cufAutor from  ns.estabelecimentos where estabelecimento = :estabelecimento";
                    exec.Parameters.Add("estabelecimento", id);

                    PgSqlDataReader myReader = exec.ExecuteReader();
                    Estabelecimento aTabela = new Estabelecimento();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            aTabela.cnpj = myReader["cnpj"].ToString();
                            aTabela.cUfAutor = myReader["cufAutor"].ToString();
                        }
                    }

                    myReader.Close();
                    return aTabela;
                }
            }
        }

        /// <summary>
        /// Builds the text stored as xMotivo for an event. For status "138" it shows a fixed
        /// message with the NSU range stripped of leading zeros: ultNSU "000000000000120" and
        /// maxNSU "000000000000250" give "Monitorando Documentos  -  NSU (  120 .. 250  )". An
        /// all-zero value trims to an empty string. Any other status keeps the returned reason and
        /// the NSU values as received.
        /// </summary>
        public string TrataMensagemEvento(RetornoDistDFeInteresse aTabela)
        {
            if (aTabela.cStat == "138")
            {
                return String.Format("{0}  -  NSU (  {1} .. {2}  )", "Monitorando Documentos", aTabela.ultNSU.TrimStart(new char[] { '0' }), aTabela.maxNSU.TrimStart(new char[] { '0' }));
            }
            else
            {
                return String.Format("{0}  -  NSU {1} / {2} ", aTabela.xMotivo, aTabela.ultNSU, aTabela.maxNSU);
            }

        }

        /// <summary>
        /// Prints one JSON line only when Sistema is 1. Status "138" reports the trimmed NSU range
        /// as a located-note message; any other status reports the reason and status as not
        /// located. Doubled braces in the format strings produce literal braces.
        /// </summary>
        public void NotificarEvento(RetornoDistDFeInteresse aTabela)
        {
            if (GerenteParametro.Sistema == 1)
            {
                if (aTabela.cStat == "138")
                {
                    Console.WriteLine(String.Format("{{ \"tipo_mensagem\":\"nota_localizada\", \"motivo\":\"{0}\", \"nsu_ini\":\"{1}\", \"nsu_fim\":\"{2}\", \"cnpj_empresa\":\"{3}\" }}", "Monitorando Documentos", aTabela.ultNSU.TrimStart(new char[] { '0' }), aTabela.maxNSU.TrimStart(new char[] { '0' }), GerenteParametro.CNPJ));
                }
                else
                {
                    Console.WriteLine(String.Format("{{ \"tipo_mensagem\":\"nota_nao_localizada\", \"motivo\":\"{0}\", \"cnpj_empresa\":\"{1}\",\"cstat\":\"{2}\" }}", aTabela.xMotivo, GerenteParametro.CNPJ, aTabela.cStat));
                }
            }
        }

        /// <summary>
        /// Prints the failure as a JSON line whatever the Sistema value, with cstat -1. The message
        /// passes through EscapaJson so quotes and control characters in it are escaped.
        /// </summary>
        public void NotificarErro(Exception E)
        {
            Console.WriteLine(String.Format("{{ \"tipo_mensagem\":\"nota_nao_localizada\", \"motivo\":\"{0}\", \"cnpj_empresa\":\"{1}\",\"cstat\":\"{2}\" }}", EscapaJson(E.Message), GerenteParametro.CNPJ, -1));
        }

        private static string EscapaJson(string s)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            return sb.ToString();
        }



        /// <summary>
        /// Stores the response's status, formatted message and last NSU as an event row for any
        /// Sistema value other than 1, whereas the error and note inserts below run only for 0.
        /// </summary>
        public void InserirEvento(RetornoDistDFeInteresse aTabela)
        {
            if (GerenteParametro.Sistema == 1) return;
            string id = GerenteParametro.id_estabelecimento;
            String endereco_mac = GerenteParametro.endereco_mac;
            using (PgSqlConnection con = GerenteConexao.GetConexao())
            {
                try
                {
                    con.Open();


                    // The insert runs inside a transaction committed once it succeeds; any
                    // exception rolls it back and is rethrown, so Main's catch receives the
                    // original failure.
                    con.BeginTransaction();
                    using (var exec = con.CreateCommand())
                    {
                        exec.CommandText = String.Format("Insert into ns.eventos_monitor_multinotas( cStat, xMotivo, ultNSU, id_estabelecimento, endereco_mac ) values( :cStat, :xMotivo, :ultNSU, :id_estabelecimento, :endereco_mac);");
                        exec.Parameters.Add("cStat", aTabela.cStat);
                        // The stored xMotivo is the text from TrataMensagemEvento, not the raw
                        // reason.
                        exec.Parameters.Add("xMotivo", TrataMensagemEvento(aTabela));
                        exec.Parameters.Add("ultNSU", aTabela.ultNSU);
                        exec.Parameters.Add("id_estabelecimento", id);
                        exec.Parameters.Add("endereco_mac", endereco_mac);
                        exec.ExecuteNonQuery();
                    }
                    con.Commit();
                }
                catch
                {
                    con.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Records a failure as an event row with cStat and ultNSU set to "-1", so it stands apart
        /// from service statuses. It only runs when Sistema is 0 and uses the same transaction and
        /// rethrow pattern as InserirEvento.
        /// </summary>
        public void InserirEventoErro(string MensagemErro)
        {
            if (GerenteParametro.Sistema != 0) return;
            string id = GerenteParametro.id_estabelecimento;
            String endereco_mac = GerenteParametro.endereco_mac;
            using (PgSqlConnection con = GerenteConexao.GetConexao())
            {
                try
                {
                    con.Open();


                    con.BeginTransaction();
                    using (var exec = con.CreateCommand())
                    {
                        exec.CommandText = String.Format("Insert into ns.eventos_monitor_multinotas( cStat, xMotivo, ultNSU, id_estabelecimento, endereco_mac ) values( :cStat, :xMotivo, :ultNSU, :id_estabelecimento, :endereco_mac);");
                        exec.Parameters.Add("cStat", "-1");
                        exec.Parameters.Add("xMotivo", MensagemErro);
                        exec.Parameters.Add("ultNSU", "-1");
                        exec.Parameters.Add("id_estabelecimento", id);
                        exec.Parameters.Add("endereco_mac", endereco_mac);
                        exec.ExecuteNonQuery();
                    }
                    con.Commit();
                }
                catch
                {
                    con.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Prints a received note as one JSON line, only when Sistema is 1, tagged with the
        /// configured CNPJ.
        /// </summary>
        public void NotificarNotasInseridas(DocZipNF aTabela)
        {
            if (GerenteParametro.Sistema != 1) return;
            Console.WriteLine(String.Format("{{ \"tipo_mensagem\":\"nota_inserida\", \"chavene\":\"{0}\", \"nsu\":\"{1}\", \"cnpj_emitente\":\"{2}\", \"razao_social_emitente\":\"{3}\", \"serie\":\"{4}\",\"numero\":\"{5}\",  \"emissao_data\":\"{6}\",\"valordocumento\":\"{7}\", \"codigo_evento\":\"{8}\", \"cnpj_empresa\":\"{9}\" }}", aTabela.ChaveNF, aTabela.NSU, aTabela.CNPJEmitente, aTabela.RazaoSocialEmitente, aTabela.Serie, aTabela.Numero, aTabela.EmissaoData, aTabela.ValorDocumento, aTabela.CodigoEvento, GerenteParametro.CNPJ));

        }

        /// <summary>
        /// Saves one received note with its XML as a blob, only when Sistema is 0. data_criacao is
        /// set to the current time, and UltimoNSU picks the row with the latest data_criacao. So,
        /// with no NSU configured, the last note saved sets where the next run resumes.
        /// </summary>
        public void InserirNotas(DocZipNF aTabela)
        {
            if (GerenteParametro.Sistema != 0) return;
            string id = GerenteParametro.id_estabelecimento;
            String endereco_mac = GerenteParametro.endereco_mac;
            using (PgSqlConnection con = GerenteConexao.GetConexao())
            {
                try
                {
                    con.Open();

                    PgSqlBlob blob = RetornaBlob(aTabela.Xml_Nota);
                    con.BeginTransaction();
                    using (var exec = con.CreateCommand())
                    {
                        exec.CommandText = String.Format("Insert into ns.notas_monitor_multinotas( chavene, nsu, upload, id_estabelecimento," +
                                                          "cnpj_emitente, razao_social_emitente, serie, numero, emissao_data, valordocumento, xml, data_criacao, codigo_evento, endereco_mac ) " +
                                                          "values( :chavene, :nsu, :upload, :id_estabelecimento, :cnpj_emitente, :razao_social_emitente, :serie, :numero, :emissao_data, :valordocumento, :xml,:data_criacao, :codigo_evento, :endereco_mac )");
                        exec.Parameters.Add("chavene", aTabela.ChaveNF);
                        exec.Parameters.Add("nsu", aTabela.NSU);
                        exec.Parameters.Add("upload", true);
                        exec.Parameters.Add("id_estabelecimento", id);
                        exec.Parameters.Add("cnpj_emitente", aTabela.CNPJEmitente);
                        exec.Parameters.Add("razao_social_emitente", aTabela.RazaoSocialEmitente);
                        exec.Parameters.Add("serie", aTabela.Serie);
                        exec.Parameters.Add("numero", aTabela.Numero);
                        exec.Parameters.Add("emissao_data", aTabela.EmissaoData);
                        exec.Parameters.Add("valordocumento", aTabela.ValorDocumento);
                        exec.Parameters.Add("xml", blob);
                        exec.Parameters.Add("data_criacao", DateTime.Now);
                        exec.Parameters.Add("codigo_evento", aTabela.CodigoEvento);
                        exec.Parameters.Add("endereco_mac", endereco_mac);
                        exec.ExecuteNonQuery();
                    }
                    con.Commit();
                }
                catch
                {
                    con.Rollback();
                    throw;
                }
            }
        }
    }
}
