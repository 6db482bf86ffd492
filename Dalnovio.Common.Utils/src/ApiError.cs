/// <summary>
/// Pairs a numeric error code with a message, both initially unset.
/// </summary>
public class ApiError
{
    public int Code { get; set; }
    public string Message { get; set; }

    public ApiError()
    {
    }
}
