// Stand-in for DevExpress (not served): licence data. It is always a trial, not expired, licensed
// for no product.
using DevExpress.Utils.About;

namespace DevExpress.Internal {
	public class UserData {
		public bool IsTrial { get { return true; } }
		public bool IsExpired { get { return false; } }
		public bool IsLicensed(ProductKind kind) {
			return false;
		}
	}
}
