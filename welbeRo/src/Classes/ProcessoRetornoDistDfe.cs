/*
 * Turns a distribution response into a list of DocZipNF records. ProcessarRetorno walks every
 * docZip element in document order, base64-decodes and gunzips its content, and classifies the XML
 * as a summary, a processed note or a processed event, filling a DocZipNF through the matching
 * Preencher method. Documents that are not excluded are returned. Those without the Manisfeta flag
 * are first posted through UploadDoc and, only when the upload succeeds, recorded through
 * DaoDocZipNF.
 */
using System;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace welbeRo.Classes
{
    class ProcessoRetornoDistDfe
    {

        private static Boolean EhResumoNFe(XmlDocument aXML)
        {
            return aXML.GetElementsByTagName("resNFe").Count > 0;
        }

        private static Boolean EhProcessamentoNFe(XmlDocument aXML)
        {
            return aXML.GetElementsByTagName("nfeProc").Count > 0;
        }

        private static Boolean EhProcessamentoDeEvento(XmlDocument aXML)
        {
            return aXML.GetElementsByTagName("procEventoNFe").Count > 0;
        }
        
        /// <summary>
        /// A summary gives only the key and NSU. Setting Manisfeta keeps it out of the upload step
        /// while it is still returned.
        /// </summary>
        private static void PreencherDadosResumoNFe(DocZipNF aDocumento, XmlDocument aXML , string aNSU)
        {
            aDocumento.ChaveNF = aXML.GetElementsByTagName("chNFe")[0].InnerText;
            aDocumento.NSU = aNSU; 
            aDocumento.Manisfeta = true;
        }
        
        /// <summary>
        /// Exact string comparison, so any formatting difference between the two CNPJ values makes
        /// it false.
        /// </summary>
        private static Boolean VerificaSeEhEmpresaDestinada(DocZipNF Documento, Estabelecimento aEstabelecimento)
        {
            return Documento.CNPJDestinatario == aEstabelecimento.cnpj;
        }

        /// <summary>
        /// Each field comes from the first matching tag anywhere in the document, so the first CNPJ
        /// is taken as the issuer and the second as the recipient. A missing tag makes the indexer
        /// return null and the InnerText access throw.
        /// </summary>
        private static void PreencherDadosNFe(DocZipNF aDocumento, XmlDocument aXML, string aNSU)
        {
            aDocumento.ChaveNF = aXML.GetElementsByTagName("chNFe")[0].InnerText;
            aDocumento.NSU = aNSU;
            aDocumento.Xml_Nota = aXML.InnerXml;
            aDocumento.NomeArquivo = aXML.GetElementsByTagName("chNFe")[0].InnerText + ".xml";
            aDocumento.Numero = aXML.GetElementsByTagName("nNF")[0].InnerText;
            aDocumento.Serie = aXML.GetElementsByTagName("serie")[0].InnerText;
            aDocumento.EmissaoData = aXML.GetElementsByTagName("dhEmi")[0].InnerText;
            DentroDoPrazoDeCancelamento(aDocumento.EmissaoData);
            aDocumento.CNPJEmitente = aXML.GetElementsByTagName("CNPJ")[0].InnerText;
            aDocumento.CNPJDestinatario = aXML.GetElementsByTagName("CNPJ")[1].InnerText;
            aDocumento.RazaoSocialEmitente = aXML.GetElementsByTagName("xNome")[0].InnerText;
            // InnerXml rather than InnerText, so the element's content is stored as raw markup.
            aDocumento.ValorDocumento = aXML.GetElementsByTagName("vNF")[0].InnerXml;
        }

        /// <summary>
        /// Keeps the key, NSU, full XML and event code. Codes 210210, 210200 and 210220 set
        /// NaoIncluir, so ProcessarRetorno neither uploads nor returns those events.
        /// </summary>
        private static void PreencherDadosDoEvento(DocZipNF aDocumento, XmlDocument aXML, string aNSU)
        {
            aDocumento.ChaveNF = aXML.GetElementsByTagName("chNFe")[0].InnerText;
            aDocumento.NSU = aNSU;
            aDocumento.Xml_Nota = aXML.InnerXml;
            aDocumento.CodigoEvento = aXML.GetElementsByTagName("tpEvento")[0].InnerText;
            aDocumento.Xml_Nota = aXML.InnerXml;
            if ((aDocumento.CodigoEvento == "210210") || (aDocumento.CodigoEvento == "210200") || (aDocumento.CodigoEvento == "210220"))
            {
                aDocumento.NaoIncluir = true;
            }
        }

        /// <summary>
        /// Only codes 110111 and 110110 get a file name, with the suffixes _cancelamento and _cce.
        /// Other events leave NomeArquivo null.
        /// </summary>
        private static void NomearArquivo(DocZipNF aDocumento)
        {
            if (aDocumento.CodigoEvento == "110111")
            {
                aDocumento.NomeArquivo = aDocumento.ChaveNF + "_cancelamento.xml";
            }
            if (aDocumento.CodigoEvento == "110110")
            {
                aDocumento.NomeArquivo = aDocumento.ChaveNF + "_cce.xml";
            }

        }
        /// <summary>
        /// True when less than one full day has passed since emission. For example, emitted 23
        /// hours ago gives Days 0 and so true. An unparsable date throws.
        /// </summary>
        private static Boolean DentroDoPrazoDeCancelamento(string aEmissao)
        {
            return ((DateTime.Now - DateTime.Parse(aEmissao)).Days < 1);
        }
        /// <summary>
        /// Reverses the docZip encoding: base64 text to bytes, then gunzip, then read as text with
        /// StreamReader's default UTF-8 decoding. Invalid base64 or gzip data throws.
        /// </summary>
        private static string Descompactar(string aconteudo)
        {
            using (MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(aconteudo)))
            {
                using (System.IO.Compression.GZipStream decompressionstream = new System.IO.Compression.GZipStream(stream,
                    System.IO.Compression.CompressionMode.Decompress))
                {
                    using (StreamReader rdr = new StreamReader(decompressionstream))
                    {
                        return rdr.ReadToEnd();
                    }
                }
            }
        }
        /// <summary>
        /// This method and RecuperarDocZipNSU use the same document-order index, so a docZip's
        /// content and its NSU stay paired.
        /// </summary>
        private static string RecuperarDocZipdaNF(XmlDocument aXML, int aIndice)
        {
            return aXML.GetElementsByTagName("docZip")[aIndice].InnerText;
        }

        private static string RecuperarDocZipNSU(XmlDocument aXML, int aIndice)
        {
            // A docZip without an NSU attribute makes GetNamedItem return null, and reading Value
            // then throws.
            return aXML.GetElementsByTagName("docZip")[aIndice].Attributes.GetNamedItem("NSU").Value;
        }

        public static System.Collections.ArrayList ProcessarRetorno(Estabelecimento aEstabelecimento, XmlDocument xml_resposta)
        {
            // Counts docZip elements anywhere in the response. Zero gives an empty list.
            Int32 loteRetorno = xml_resposta.GetElementsByTagName("docZip").Count;
            System.Collections.ArrayList Notas = new System.Collections.ArrayList();
            DaoDocZipNF dao = new DaoDocZipNF();
            // One uploader and one DAO serve every document in the batch.
            UploadDoc upload = new UploadDoc();

            for (int i = 0; i < loteRetorno; i++)
            {
                DocZipNF Documento = new DocZipNF();
                string docZipNF = RecuperarDocZipdaNF(xml_resposta, i);
                string docZipNSUNF = RecuperarDocZipNSU(xml_resposta, i);

                /*
                * Uma thread de 200 milisegundos foi adicionada para que de tempo da manisfestação 
                * entrar corretamente. Caso fique muito rápido pode dar problema na manifestação.
                */
                System.Threading.Thread.Sleep(200);

                XmlDocument xmlNF = new XmlDocument();
                // The checks below are not exclusive. A document that matches more than one is
                // filled by each in turn, and later fills overwrite earlier fields.
                xmlNF.LoadXml(Descompactar(docZipNF));
                if (EhResumoNFe(xmlNF))
                {
                    PreencherDadosResumoNFe(Documento, xmlNF, docZipNSUNF);
               }

                if (EhProcessamentoNFe(xmlNF))
                {
                    PreencherDadosNFe(Documento, xmlNF, docZipNSUNF);
                    // A processed note whose second CNPJ differs from the establishment's is
                    // excluded.
                    if (!VerificaSeEhEmpresaDestinada(Documento, aEstabelecimento))
                    {
                        Documento.NaoIncluir = true;
                    }
                }
       
                if (EhProcessamentoDeEvento(xmlNF))
                {
                    PreencherDadosDoEvento(Documento, xmlNF, docZipNSUNF);
                    NomearArquivo(Documento);
                }
                
                
                // A document matching none of the three types keeps a null key and is skipped
                // without notice.
                if ((Documento.ChaveNF != null) && (!Documento.NaoIncluir))
                {
                    if (!Documento.Manisfeta)
                    {
                        // The DAO calls run only after a successful upload. A false result still
                        // adds the document to the list, while an exception from upload ends the
                        // whole batch.
                        if (upload.upload(Documento.Xml_Nota))
                        {
                            dao.NotificarNotasInseridas(Documento);
                            dao.InserirNotas(Documento);
                        }
                    }
                    Notas.Add(Documento);
                }   
            }
            return Notas;
        }
    }
}
