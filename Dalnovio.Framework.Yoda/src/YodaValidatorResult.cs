/*
 * Holds a validation outcome: it starts valid with an empty error list, and the validator clears
 * Valid when a rule fails.
 */
using System.Collections.Generic;

namespace Dalnovio.Framework.Yoda
{
    public class YodaValidatorResult
    {
        public List<YodaValidatorResultMessage> Errors { get; set; }
        public bool Valid { get; set; }
        public YodaValidatorResult()
        {
            Errors = new List<YodaValidatorResultMessage>();
            Valid = true;
        }
    }
}
