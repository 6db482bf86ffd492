/*
 * Life cycle of a view: it registers events and workers, prepares, inits, frees, and gives its
 * caption.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaView
    {
        IYodaLayoutView GetLayoutView();
        void RegisterEvents();
        void RegisterWorkers();
        void Prepare();
        void Init();
        void Free();
        String GetCaption();
    }
}
