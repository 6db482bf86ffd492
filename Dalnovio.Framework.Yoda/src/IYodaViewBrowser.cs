using System;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Browser view that lists entities and opens an edit view for them.
    /// </summary>
    public interface IYodaViewBrowser : IYodaView, IYodaAsyncable
    {
        IYodaViewEdit GetViewEdit(YodaEntity a_entity);
        void SetLayoutMode(YodaViewLayoutMode a_layoutMode);
        /// <summary>
        /// Seta o Observer que será notificado quando houver alguma mudança de estado na view.
        /// </summary>
        /// <param name="a_observer"></param>
        void SetObserver(Dalnovio.Common.Utils.Observer a_observer);
        /// <summary>
        /// Select mode; a_validate can reject an entity that was picked.
        /// </summary>
        void SetSelectMode(Object a_entityLink, ValidEntitySelected a_validate = null);
        /// <summary>
        /// Verifica se a view deve ou não abrir uma view de edição.
        /// </summary>
        /// <returns></returns>
        Boolean NeedViewEdit();
        void Refresh();
        Boolean ContinueStartup { get; }
        String StartupErrors { get; }
        void EnableCheck(bool useCheck);
        int[] GetSelectedRows();
        /// <summary>
        /// Adds an action that runs after a refresh and, when asked, also after the data control is
        /// first set up.
        /// </summary>
        IYodaViewBrowser AddAfterRefreshAction(Action act, Boolean afterDataControlInitToo = false);
    }
}
