// Stand-in for DevExpress (not served): the mode a dashboard designer starts in.
namespace DevExpress.DashboardWeb {
	public enum WorkingMode {
		Designer
	}
}
