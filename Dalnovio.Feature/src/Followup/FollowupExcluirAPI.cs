/*
 * Payload for ns.api_followupexcluir, carrying only the follow-up key as a string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Followup
{
    [APIAttribute("ns","api_followupexcluir")]
    public class FollowupExcluirAPI : APIModel
    {
        public string followup { get; set; }
    }
}
