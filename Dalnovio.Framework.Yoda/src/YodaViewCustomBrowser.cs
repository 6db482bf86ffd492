/*
 * Browser view that can be customized without subclassing. Optional callbacks run before and after
 * Prepare and Init, each receiving the view. CustomCaption replaces the base caption when it is
 * not null or empty, and AddButton adds and docks an extra button in the layout.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewCustomBrowser<Entity> : YodaViewBrowser<Entity>
        where Entity : YodaEntity, new()
    {
        public Action<YodaViewCustomBrowser<Entity>> BeforePrepare { get; set; }
        public Action<YodaViewCustomBrowser<Entity>> AfterPrepare { get; set; }

        public Action<YodaViewCustomBrowser<Entity>> BeforeInit { get; set; }
        public Action<YodaViewCustomBrowser<Entity>> AfterInit { get; set; }

        public string CustomCaption { get; set; }

        public override string GetCaption()
        {
            return string.IsNullOrEmpty(CustomCaption) ? base.GetCaption() : CustomCaption;
        }

        public override void Prepare()
        {
            // Each hook is optional; a null callback is skipped.
            if (BeforePrepare != null)
                BeforePrepare(this);

            base.Prepare();

            if (AfterPrepare != null)
                AfterPrepare(this);
        }

        public override void Init()
        {
            if (BeforeInit != null)
                BeforeInit(this);

            base.Init();

            if (AfterInit != null)
                AfterInit(this);
        }

        public void AddButton(SimpleButton btn, DockStyle dock = DockStyle.Right)
        {
            // Dock is set after the button is added and is right-hand by default.
            this.LayoutView.AddExtraButton(btn);
            btn.Dock = dock;
        }
    }
}
