// Stand-in for DevExpress (not served): the image set a control's settings create (012 creates none).
namespace DevExpress.Web {
	public class ImagesBase {
	}
}
