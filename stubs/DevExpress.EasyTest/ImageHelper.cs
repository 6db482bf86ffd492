// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// screen images of the application. No screen is captured here: the view is an empty image
// placeholder, which keeps the place of the screenshot in the test's log.
using System;
using System.IO;

namespace DevExpress.EasyTest.Framework.Utils {
    public static class ImageHelper {
        public static ApplicationView CreateApplicationView(IntPtr windowHandle) {
            return new ApplicationView("Screenshot", new MemoryStream());
        }
    }
}
