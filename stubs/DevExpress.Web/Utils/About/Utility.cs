// Stand-in for DevExpress (not served): the licence data of this machine. There is no licence here:
// the data is always that of a trial, licensed for no product.
using DevExpress.Internal;

namespace DevExpress.Utils.About {
	public static class Utility {
		public static UserData GetInfo() {
			return new UserData();
		}
	}
}
