/*
 * Helpers that treat an APIResultSet as failed when Codigo is ERRO, show its message through
 * GUI.AlertMessage, or route it to exactly one of two callbacks.
 */
using Dalnovio.Common.Utils;
using System;

namespace Dalnovio.API
{
    public static class APIExtension
    {
        public static bool HasError(this APIResultSet a_resultSet)
        {
            // ToUpper makes the check case-insensitive, so erro or Erro also count as failure.
            return a_resultSet.Codigo.ToUpper() == "ERRO";
        }

        public static void ShowMessageIfHasError(this APIResultSet a_resultSet)
        {
            if (a_resultSet.HasError())
            {
                GUI.AlertMessage(a_resultSet.Mensagem);
            }
        }

        public static void Act(this APIResultSet result, Action<APIResultSet> OnSuccess, Action<APIResultSet> OnError)
        {
            if (result.HasError())
            {
                OnError(result);
            }
            else
            {
                OnSuccess(result);
            }
        }
    }
}
