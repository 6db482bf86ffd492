/*
 * Wraps one failed rule's message text for a validation result's error list.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaValidatorResultMessage
    {
        public string Message { get; set; }
        public YodaValidatorResultMessage(string a_message)
        {
            Message = a_message;
        }
    }
}
