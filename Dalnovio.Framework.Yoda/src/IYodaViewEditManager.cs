/*
 * Contract for the object that drives an edit view of one entity type. It takes the controller and
 * both the edit and base layouts, registers and unregisters events, inits and frees, switches
 * async mode through its own SetAsync, and shows or hides the loading animation.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaViewEditManager<Entity> where Entity : YodaEntity, new()
    {
        void SetController(YodaController<Entity> a_controller);
        void Init();
        void Free();
        void RegisterEvents();
        void UnregisterEvents();
        void SetLayoutViewEdit(TableLayoutControlDesigner a_layoutViewEdit);
        void SetLayoutViewBase(YodaLayoutViewBaseEdit a_layoutViewBase);
        void SetAsync(Boolean a_async);

        /// <summary>
        /// Exibe a animação de carregamento.
        /// </summary>
        /// <param name="a_showOn"></param>
        void ShowLoading(Boolean a_showOn);
    }
}
