/*
 * Holds a company's name, trade name, e-mail and address fields as plain strings, with no logic or
 * validation.
 */
namespace Dalnovio.Common.Utils
{
    public class PessoaJuridicaDto_v2
    {
        public string nome { get; set; }
        public string fantasia { get; set; }
        public string bairro { get; set; }
        public string email { get; set; }
        public string numero { get; set; }
        public string cep { get; set; }
        public string complemento { get; set; }
    }
}
