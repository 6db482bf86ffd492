namespace talsaNex
{
    /// <summary>
    /// Response read by MinimalHttp11 on the pkcs1 route: status line, decoded body and Content-Type.
    /// </summary>
    public class HttpResult
    {
        public int StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public string Body { get; set; }
        public string ContentType { get; set; }
    }
}
