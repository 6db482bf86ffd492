/*
 * Predicate on a sender; IYodaViewBrowser.SetSelectMode optionally takes one as its validator.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public delegate bool ValidEntitySelected(Object a_sender);
}
