// Stand-in for DevExpress (not served): how a component is licensed.
namespace DevExpress.Utils.About {
	public enum DXLicenseType {
		Bypassed,
		Standalone
	}
}
