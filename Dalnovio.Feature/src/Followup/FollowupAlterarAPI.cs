/*
 * Carries the parameters for the ns.api_followupalterar call, with every key passed as a string.
 * ParserToFollowupAlterarAPI fills only followup, tipofollowup, proposta and historico, so the
 * remaining strings are null and tipo is 0 when sent from that path.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Followup
{
    [APIAttribute("ns","api_followupalterar")]
    public class FollowupAlterarAPI : APIModel
    {
        public string followup { get; set; }
        public string tipofollowup { get; set; }
        public string atendimento { get; set; }
        public string ordemservico { get; set; }
        public string proposta { get; set; }
        public string atendimentonegociacao { get; set; }
        public string pedidogerencial { get; set; }
        public string oportunidade { get; set; }
        public string promocaolead { get; set; }
        public string departamento { get; set; }
        public string participante { get; set; }
        public string responsavel { get; set; }
        public int tipo { get; set; }
        public string resumo { get; set; }
        public string historico { get; set; }

    }
}
