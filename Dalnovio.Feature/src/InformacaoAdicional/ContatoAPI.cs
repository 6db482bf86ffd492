/*
 * Carries one contact in the shape sent to the API. ContatoEntity.ParserToContatoAPI fills it from
 * a stored contact, and ContatoController.Save passes it to APIController.ExecuteAPI.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    [APIAttribute("ns", "api_contato")]
    public class ContatoAPI : APIModel
    {
        public Guid id { get; set; }
        public Guid idpessoa { get; set; }
        public string nome { get; set; }
        public string primeironome { get; set; }
        public string sobrenome { get; set; }
        public string email { get; set; }
        public string cargo { get; set; }
        /// <summary>
        /// This value comes from the entity's sexomasculino flag, so the parser only ever sets
        /// Masculino or Feminino here.
        /// </summary>
        public Sexo sexo { get; set; }
        public string observacao { get; set; }
        public DateTime? datanascimento { get; set; }
        public Guid? idpessoafisica { get; set; }
        public bool principal { get; set; }
    }
}
