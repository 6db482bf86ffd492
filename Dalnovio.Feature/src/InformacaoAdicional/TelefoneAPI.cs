/*
 * Carries one phone entry in the shape sent to the API. TelefoneController.Save passes it to
 * APIController.ExecuteAPI after the entity's ParserToTelefoneAPI fills it.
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
    [APIAttribute("ns", "api_telefone")]
    public class TelefoneAPI : APIModel
    {
        public Guid id { get; set; }
        public Guid? idpessoa { get; set; }
        public Guid? idcontato { get; set; }
        public string ddi { get; set; }
        public string ddd { get; set; }
        public string chavetel { get; set; }
        public string numero { get; set; }
        public string ramal { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// tipo is a plain int, while ordempessoafisica and the three ids may be sent as null.
        /// </summary>
        public int tipo { get; set; }
        public int? ordempessoafisica { get; set; }
        public Guid? idpessoafisica { get; set; }
    }
}
