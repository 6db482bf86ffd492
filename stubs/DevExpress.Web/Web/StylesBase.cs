// Stand-in for DevExpress (not served): the style set a control's settings create (012 creates none).
namespace DevExpress.Web {
	public class StylesBase {
	}
}
