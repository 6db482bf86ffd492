/*
 * Carries the fields for creating an estabelecimento through the ns.api_estabelecimentonovo API.
 * EstabelecimentoEntity.ParserToEstabelecimentoNovoAPI fills it, and
 * EstabelecimentoController.Insert sends it before the address request.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_estabelecimentonovo")]
    public class EstabelecimentoNovoAPI : Dalnovio.API.APIModel
    {
        public Guid idestabelecimento { get; set; }
        public string empresa { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string identificacao { get; set; }
        public string inscricaoestadual { get; set; }
        public string inscricaomunicipal { get; set; }
        public string nomefantasia { get; set; }
        public string cei { get; set; }
        /// <summary>
        /// cei and both dates are not filled by the entity parser, so the dates go out as
        /// default(DateTime).
        /// </summary>
        public DateTime datainicioatividades { get; set; }
        public DateTime datafinalatividades { get; set; }
        public string prefixo_num_serie { get; set; }
    }
}
