using System;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Edit view for a single entity, which notifies observers through Watcher.
    /// </summary>
    public interface IYodaViewEdit : IYodaView, IYodaAsyncable
    {
        Observer Watcher { get; }
        void SetCurrent<Entity>(Entity a_entity) where Entity : YodaEntity, new();
        void SetModal(Boolean a_modal);
        /// <summary>
        /// Notifica os observers sobre a entidade atual.
        /// </summary>
        void NotifyCurrent();
        /// <summary>
        /// Entidade usada pela edit para pasar o contexto.
        /// </summary>
        /// <returns></returns>
        Object GetContext();
        /// <summary>
        /// Height of the edit view.
        /// </summary>
        int GetHeight();
    }
}
