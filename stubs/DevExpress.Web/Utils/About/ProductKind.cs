// Stand-in for DevExpress (not served): the products a licence may cover.
namespace DevExpress.Utils.About {
	public enum ProductKind {
		WEB_DASHBOARD_VIEWER
	}
}
