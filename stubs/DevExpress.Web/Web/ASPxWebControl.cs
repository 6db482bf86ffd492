// Stand-in for DevExpress (not served): the base of the web controls that 012's extensions create.
using System.Web.UI.WebControls;

namespace DevExpress.Web {
	public abstract class ASPxWebControl : WebControl {
	}
}
