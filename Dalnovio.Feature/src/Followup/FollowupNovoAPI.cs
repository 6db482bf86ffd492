/*
 * Carries the parameters for the ns.api_followupnovo call. Unlike the alter payload, it has
 * usuario and a DateTime data field. ParserToFollowupNovoAPI fills followup, tipofollowup,
 * proposta, data, historico and usuario, which leaves the other strings null and tipo at 0.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Followup
{
    [APIAttribute("ns","api_followupnovo")]
    public class FollowupNovoAPI : APIModel
    {
        public string followup { get; set; }
        public string tipofollowup { get; set; }
        public string usuario { get; set; }
        public string atendimento { get; set; }
        public string ordemservico { get; set; }
        public string proposta { get; set; }
        public string atendimentonegociacao { get; set; }
        public string pedidogerencial { get; set; }
        public string oportunidade { get; set; }
        public string promocaolead { get; set; }
        public string departamento { get; set; }
        public string participante { get; set; }
        public DateTime data { get; set; }
        public string responsavel { get; set; }
        public int tipo { get; set; }
        public string resumo { get; set; }
        public string historico { get; set; }
    }
}
