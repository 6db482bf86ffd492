// Stand-in for DevExpress (not served): a licence provider for one product.
using System.ComponentModel;

namespace DevExpress.Utils.About {
	public abstract class DXLicenseProvider : LicenseProvider {
		protected abstract ProductKind Kind { get; }
	}
}
