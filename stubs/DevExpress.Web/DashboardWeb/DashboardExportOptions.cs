// Stand-in for DevExpress (not served): the export options of a dashboard designer.
namespace DevExpress.DashboardWeb {
	public class DashboardExportOptions {
		/// <summary>
		/// No caller reads or sets an export option, so there is nothing to copy.
		/// </summary>
		public void Assign(DashboardExportOptions source) {
		}
	}
}
