// Stand-in for DevExpress (not served): alignment and wrapping of an appearance's text.
namespace DevExpress.Utils
{
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }
}
