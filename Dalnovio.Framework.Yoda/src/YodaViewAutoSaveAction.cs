/*
 * Signature for a save action that takes the sender and returns an APIResultSet.
 */
using Dalnovio.API;
namespace Dalnovio.Framework.Yoda {
    public delegate APIResultSet YodaViewAutoSaveAction(object a_sender);
}
