/*
 * Callback signature with no parameters and no result; the assigned method does the work.
 */
namespace Dalnovio.Framework.Yoda {
    public delegate void YodaWorkerAction();
}
