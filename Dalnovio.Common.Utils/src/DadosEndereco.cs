/*
 * Looks up a Brazilian postal code through one of two public web services and maps the JSON reply
 * onto plain classes. Consultar queries Postmon and fills DadosEndereco with nested state and city
 * objects, while Consultar_v2 queries ViaCEP and fills the flat DadosEndereco_v2. Both block until
 * the reply arrives and turn any failure into an empty instance instead of an exception.
 */
using System;
using System.Text;
using System.Net;
using Newtonsoft.Json;
using System.Text;

namespace Dalnovio.Common.Utils
{
    public class ConsultaEnderecoPorCep
    {
        public DadosEndereco Consultar(String a_CEP)
        {
            DadosEndereco _dados;
            String _request;
            try
            {
                // a_CEP goes into the URL unchanged, with no trimming or digit check.
                _request = "http://api.postmon.com.br/v1/cep/" + a_CEP;
                WebClient _client = new WebClient();
                String _response = _client.DownloadString(_request);
                _dados = JsonConvert.DeserializeObject<DadosEndereco>(_response);
            }
            catch
            {
                // Catches every exception, network or JSON; the empty result still has non-null
                // estado_info and cidade_info from the constructor.
                _dados = new DadosEndereco();
            }
            return _dados;
        }


        /// <summary>
        /// Busca dados do endereço na API do ViaCEP
        /// </summary>
        /// <param name="a_CEP"></param>
        /// <returns>Uma instância de DadosEndereco_v2 preenchida com os dados do endereço em caso de sucesso ou uma instância vazia em caso de erro.</returns>
        public DadosEndereco_v2 Consultar_v2(string a_CEP)
        {
            DadosEndereco_v2 dados;
            try
            {
                string request = "https://viacep.com.br/ws/" + a_CEP + "/json/";
                // UTF-8 is set explicitly so accented names decode correctly; Consultar leaves
                // WebClient's default encoding.
                var client = new WebClient() { Encoding = Encoding.UTF8 };
                string response = client.DownloadString(request);
                dados = JsonConvert.DeserializeObject<DadosEndereco_v2>(response);
            }
            catch
            {
                // Here every property is null, since DadosEndereco_v2 has no constructor.
                dados = new DadosEndereco_v2();
            }
            return dados;
        }
    }

    public class DadosEndereco_v2
    {
        public string cep { get; set; }
        public string logradouro { get; set; }
        public string bairro { get; set; }
        public string localidade { get; set; }
        public string uf { get; set; }
        public string ibge { get; set; }
    }


    public class DadosEndereco
    {
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string logradouro { get; set; }
        public DadosEstado estado_info { get; set; }
        public string cep { get; set; }
        public DadosMunicipio cidade_info { get; set; }
        public string estado { get; set; }

        /// <summary>
        /// Pre-creating the nested objects lets callers read estado_info.nome without a null check;
        /// deserialization may replace them.
        /// </summary>
        public DadosEndereco()
        {
            estado_info = new DadosEstado();
            cidade_info = new DadosMunicipio();
        }
    }

    public class DadosEstado
    {
        public string area_km2 { get; set; }
        public string codigo_ibge { get; set; }
        public string nome { get; set; }
    }

    public class DadosMunicipio
    {
        public string area_km2 { get; set; }
        public string codigo_ibge { get; set; }
    }
}
