/*
 * Wraps a loading-animation picture that is added, hidden, to a host control, and the constructor
 * shows it at once when a_visible is true. ShowOn and ShowOff take an a_invoke flag. True routes
 * the change through UpdateUI, and false sets Visible directly on the calling thread. With
 * a_invoke, ShowOn does nothing if the picture is already visible. Otherwise it raises the picture
 * and lets pending messages be processed so it paints at once.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System.Windows.Forms;
using static Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewGifLoading
    {
        private PictureBox Gif { get; set; }

        public YodaViewGifLoading(System.Windows.Forms.Control a_control, bool a_visible = false)
        {
            Gif = PictureEdit().Create(SimpleSingleton<ResourceImage>.GetInstance().ViewEdit().Loading());
            Gif.Visible = false;
            a_control.Controls.Add(Gif);
            if (a_visible)
            {
                Gif.Visible = true;
                Gif.BringToFront();
            }
        }

        public void ShowOn(bool a_invoke = true)
        {
            if (a_invoke)
            {
                if (Gif.Visible)
                    return;

                YodaExtensionControl.UpdateUI(Gif, () =>
                {
                    Gif.Visible = true;
                    Gif.BringToFront();
                    Application.DoEvents();
                });
            }
            else
            {
                Gif.Visible = true;
                Gif.BringToFront();
            }
        }

        public void ShowOff(bool a_invoke = true)
        {
            if (a_invoke)
            {
                YodaExtensionControl.UpdateUI(Gif, () =>
                {
                    Gif.Visible = false;
                });
            }
            else
            {
                Gif.Visible = false;
            }
        }

    }
}
