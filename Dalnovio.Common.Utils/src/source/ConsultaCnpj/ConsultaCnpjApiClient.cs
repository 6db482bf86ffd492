/*
 * Looks up company data by CNPJ and returns it as PessoaJuridicaDto. ConsultarCnpj validates the
 * number and then takes one of two routes. One calls the HTTP API and falls back to the public
 * receitaws service, copying its v2 result into the v1 shape. The other runs an external
 * application that writes an XML file, which is read and then deleted.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Dalnovio.Common.Utils.source.Miscelania.fileutils;

namespace Dalnovio.Common.Utils.source.ConsultaCnpj
{
    // PessoaJuridicaDto (sem a mudança resultante da alteração da api da receita)
    [XmlRoot("infCadCNPJ")]
    public class PessoaJuridicaDto
    {
        /// <summary>
        /// The XmlElement names apply only to the XML read by ConsultarCnpjApp; JSON from the API
        /// is bound by property name, since Newtonsoft ignores these attributes. The string.Empty
        /// defaults stop absent fields from being null.
        /// </summary>
        [XmlElement("RazaoSocial")]
        public String Nome { get; set; } = string.Empty;
        [XmlElement("NomeFantasia")]
        public String Fantasia { get; set; } = string.Empty;
        [XmlElement("eMail")]
        public String Email { get; set; } = string.Empty;
        [XmlElement("Cep")]
        public String Cep { get; set; } = string.Empty;
        [XmlElement("Numero")]
        public String Numero { get; set; } = string.Empty;
        [XmlElement("Complemento")]
        public String Complemento { get; set; } = string.Empty;
    }

    // Cliente HTTP da api de consulta de CNPJ
    public static class ConsultaCnpjApiClient
    {

        #region Constantes e variáveis

        private static readonly String baseUrl = "https://api.dalnovio.example/dados-mestre/2531/consultas-empresas/";

        #endregion

        // Métodos públicos
        public static PessoaJuridicaDto ConsultarCnpj(String cnpj, Boolean novaRotina)
        {
            // Null or empty input, and below it a failed check-digit validation, both throw
            // ArgumentException before any network call or process start.
            if (string.IsNullOrEmpty(cnpj))
                throw new ArgumentException("É necessário informar o CNPJ.");

            // The normalized value is what gets validated, and it is also the value placed in the
            // URL or passed to the external application.
            cnpj = cnpj.OnlyAlphaNumeric();
            if (!MiscelaniaValida.IsCnpj(cnpj))
                throw new ArgumentException("CNPJ inválido.");


            if (novaRotina)
                return ConsultarCnpjApi(cnpj);
            else
                return ConsultarCnpjApp(cnpj);
        }

        private static PessoaJuridicaDto ConsultarCnpjApi(string cnpj)
        {
            // Any failure of the first API, whether network, HTTP status or JSON, is swallowed and
            // the receitaws lookup is tried instead.
            try
            {
                using (var webClient = new WebClient { Encoding = Encoding.UTF8 })
                {
                    var url = $"{baseUrl}{cnpj}";

                    var jsonResult = webClient.DownloadString(url);

                    var consulta = JsonConvert.DeserializeObject<PessoaJuridicaDto>(jsonResult);

                    return consulta;
                }
            }
            catch (Exception) { }

            // chamando o v2
            try
            {
                PessoaJuridicaDto_v2 pessoa_v2 = ConsultarCnpjApi_v2(cnpj);

                // convertendo v2 em v1
                PessoaJuridicaDto pessoa_v1 = new PessoaJuridicaDto()
                {
                    Nome = pessoa_v2.nome,
                    Fantasia = pessoa_v2.fantasia,
                    Email = pessoa_v2.email,
                    Cep = pessoa_v2.cep,
                    Complemento = pessoa_v2.complemento,
                    Numero = pessoa_v2.numero
                };

                return pessoa_v1;
            }
            catch (Exception e)
            {
                // A failure of the fallback, including a null v2 result that breaks the field
                // copy, comes out as an ArgumentException carrying the inner message.
                throw new ArgumentException("Não foi possível consultar o CNPJ. Mensagem original: " + e.Message);
            }
        }

        private static PessoaJuridicaDto ConsultarCnpjApp(String cnpj)
        {
            PessoaJuridicaDto pessoaJuridica;

            var serializer = new XmlSerializer(typeof(PessoaJuridicaDto));
            // The external call returns the path of an XML file whose root element is infCadCNPJ;
            // FileMode.Open requires that the file exist.
            var cnpjPath = CallExternalProcess.ImpCNPJWeb(cnpj);

            using (var reader = new FileStream(cnpjPath, FileMode.Open))
                pessoaJuridica = (PessoaJuridicaDto)serializer.Deserialize(reader);

            // The file is deleted as soon as it is read, before the null check.
            FileUtils.DeleteFile(cnpjPath);

            if (pessoaJuridica == null)
                throw new ArgumentException("Falha ao consultar o CNPJ " + cnpj + " pelo aplicativo.");

            return pessoaJuridica;
        }

        public static PessoaJuridicaDto_v2 ConsultarCnpjApi_v2(string a_cnpj)
        {   
            using (var webClient = new WebClient { Encoding = Encoding.UTF8 })
            {
                // Public and does no validation of a_cnpj itself. WebClient throws WebException on
                // non-success statuses, which ConsultarCnpjApi catches.
                var url = $"https://receitaws.com.br/v1/cnpj/{a_cnpj}";

                var jsonResult = webClient.DownloadString(url);

                var consulta = JsonConvert.DeserializeObject<PessoaJuridicaDto_v2>(jsonResult);

                return consulta;
            }
        }
    }
}
