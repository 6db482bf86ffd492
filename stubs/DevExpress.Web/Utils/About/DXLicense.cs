// Stand-in for DevExpress (not served): the licence a licence provider hands out.
using System.ComponentModel;

namespace DevExpress.Utils.About {
	/// <summary>
	/// A licence holding its type, product and expiry, which its key joins.
	/// </summary>
	public class DXLicense : License {
		public DXLicense(DXLicenseType licenseType) {
			LicenseType = licenseType;
		}
		public DXLicense(DXLicenseType licenseType, bool isExpired, ProductKind kind) : this(licenseType) {
			IsExpired = isExpired;
			Kind = kind;
		}
		public DXLicenseType LicenseType { get; }
		public bool IsExpired { get; }
		public ProductKind Kind { get; }
		public override string LicenseKey { get { return LicenseType + "/" + Kind + (IsExpired ? "/expired" : ""); } }
		public override void Dispose() {
		}
	}
}
