/*
 * Boots the Windows Forms UI: it sets rendering and exception-handling options, registers
 * DevExpress skins, runs the main window built by CoreApplicationMain from a Locacoes instance,
 * and closes the shared database connection when the message loop ends. UI-thread exceptions go to
 * a dialog unless the session helper handles them as a disconnection.
 */
using DevExpress.UserSkins;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    public class Init
    {

        public static void Start()
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Must run before any window is created; CatchException routes UI-thread exceptions to
            // the ThreadException handler instead of the AppDomain handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.Skins.SkinManager.EnableMdiFormSkins();

            BonusSkins.Register();

            try
            {
                Application.Run(CoreApplicationMain.Run(new Locacoes()));
            }
            finally
            {
                // The finally block runs whether Run returns or throws, so the singleton's
                // connection is closed on both paths.
                if (SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn() != null)
                {
                    SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection().Close();
                }
            }

        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {

            // A true result means the helper dealt with the exception, so no dialog is shown.
            if (SessaoConexaoHelper.TratarSeDesconexao(e.Exception))
            {
                return;
            }


            using (ThreadExceptionDialog dlg = new ThreadExceptionDialog(e.Exception))
            {
                DialogResult result = dlg.ShowDialog();

                // Only Abort ends the application; any other choice keeps the message loop
                // running.
                if (result == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Objects that are not an Exception reach the helper as null. The boolean result is
            // ignored, and unlike the UI-thread handler no dialog or exit choice is offered.
            SessaoConexaoHelper.TratarSeDesconexao(e.ExceptionObject as Exception);
        }

    }
}
