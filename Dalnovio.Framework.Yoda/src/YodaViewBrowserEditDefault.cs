/*
 * Base for desktop browse-and-edit views with a fixed caption. It sets a large window size, shows
 * the alter-record button and reports that no separate edit view is needed; subclasses supply
 * event registration and permission handling.
 */
using Dalnovio.Common.Utils;
using System;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public abstract class YodaViewBrowserEditDefault<Entity> : YodaViewBrowserEdit<Entity>
        where Entity : YodaEntity, new()
    {
        protected abstract void GerenciaPermissoes();

        protected abstract void RegisterSpecificEvents();

        private string _caption;

        public YodaViewBrowserEditDefault(string caption)
        {
            this._caption = caption;
        }

        public override void Prepare()
        {
            //Inicializa os tamanhos defaults para a Janela
            PrefWidth = MiscelaniaExtensionForm.Width_Large;
            PrefHeight = MiscelaniaExtensionForm.Height_Large;

            SetLayoutMode(YodaViewLayoutMode.Desktop);

            // Size and layout mode are set before base.Prepare runs, and the alter-record button
            // is made visible only after it.
            base.Prepare();

            LayoutView.sb_alter_record.Visible = true;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Permissions are applied only after the base and subclass events are registered.
            RegisterSpecificEvents();
            GerenciaPermissoes();
        }

        public override string GetCaption()
        {
            return _caption;
        }

        public override Boolean NeedViewEdit()
        {
            return false;
        }
    }
}
