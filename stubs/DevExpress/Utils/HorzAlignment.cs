// Stand-in for DevExpress (not served): horizontal text alignment (Near = left, Far = right).
namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
}
