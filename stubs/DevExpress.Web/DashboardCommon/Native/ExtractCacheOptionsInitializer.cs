// Stand-in for DevExpress (not served): sets up the cache of extracted dashboard data. The data engine
// is not rebuilt, so there is no cache to set up.
namespace DevExpress.DashboardCommon.Native {
	public static class ExtractCacheOptionsInitializer {
		public static void InitializePersistenceCache() {
		}
	}
}
