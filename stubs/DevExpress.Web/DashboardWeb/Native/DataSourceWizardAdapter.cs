// Stand-in for DevExpress (not served): the data source wizard's requests (database schema, SELECT
// statement, data preview). The wizard engine behind them is not rebuilt, so every request is
// refused with NotSupportedException.
using System;

namespace DevExpress.DashboardWeb.Native {
	public class DataSourceWizardAdapter {
		const string Refusal = "The data source wizard is not part of this stand-in.";
		public DataSourceWizardAdapter(object dataConnectionParametersService, object dbSchemaProvider, object wizardCustomizationService) {
		}
		public string GetDBSchema(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetSelectStatement(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetDataPreview(string request) {
			throw new NotSupportedException(Refusal);
		}
	}
}
