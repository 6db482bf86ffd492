// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// creates the application adapter named by the application's "Adapter" parameter.
using System;

namespace DevExpress.EasyTest.Framework {
    public class CommonAdapterCreator {
        public CommonAdapterCreator(string applicationName, Options options) {
            string typeName = options.Applications[applicationName].FindParamValue("Adapter");
            if (string.IsNullOrEmpty(typeName))
                throw new WarningException("The '" + applicationName + "' application has no Adapter parameter.");
            CommonAdapter = (IApplicationAdapter)Activator.CreateInstance(Type.GetType(typeName, true));
        }
        public IApplicationAdapter CommonAdapter { get; private set; }
    }
}
