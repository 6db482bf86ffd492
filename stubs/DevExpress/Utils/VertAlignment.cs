// Stand-in for DevExpress (not served): vertical text alignment (Near = top, Far = bottom).
namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top, Center, Bottom }
}
