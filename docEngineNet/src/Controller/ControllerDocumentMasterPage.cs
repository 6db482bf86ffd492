/*
 * Takes the template id from the idTemplate shell parameter, converted with AsGuid; the base class
 * rejects an empty Guid.
 */
using docEngineNet.Database.DbExtensions;
using docEngineNet.Router;
using System;

namespace docEngineNet.Controller
{
    internal class ControllerDocumentMasterPage : ControllerDocument
    {
        public override Guid getIDTemplate()
        {
            return ShellParameters.GetInstance()
                                  .GetValue("idTemplate")
                                  .AsGuid();
        }
    }
}
