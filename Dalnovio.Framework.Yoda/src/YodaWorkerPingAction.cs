/*
 * Callback signature with no parameters whose only result is a bool.
 */
namespace Dalnovio.Framework.Yoda {
    public delegate bool YodaWorkerPingAction();
}
