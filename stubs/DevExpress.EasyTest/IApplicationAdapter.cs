// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// starts, closes and captures the application under test, and gives its command adapter.
using System;

namespace DevExpress.EasyTest.Framework {
    public interface IApplicationAdapter : IDisposable {
        void RunApplication(TestApplication application);
        void CloseApplication();
        void KillApplication(TestApplication application, KillApplicationConext context);
        ICommandAdapter CreateCommandAdapter();
        ApplicationView[] GetApplicationViews();
    }
}
