/*
 * Maps an ActionType value to a new instance of its IAction implementation, which ActionRouter
 * then runs.
 */
using docEngineNet.Actions;
using docEngineNet.Enums;
using System;

namespace docEngineNet.Router
{
    public class ActionFactory
    {
        public static IAction Get(ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.PageMaster:
                    return new ActionMasterPage();

                case ActionType.PreviewTemplate:
                    return new ActionPreviewTemplate();

                case ActionType.ViewPDF:
                    return new ActionViewPDF();

                case ActionType.GeneratePDF:
                    return new ActionGeneratePDF();

                // An integer from the command line that matches no listed member ends here,
                // because the enum cast accepts it.
                default:
                    throw new Exception("Action não registrada.");
            }
        }
    }
}
