namespace Dalnovio.API
{
    /// <summary>
    /// Code and message of an API call; OptOut serializes every public member.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class APIResultSet
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }

    }
}
