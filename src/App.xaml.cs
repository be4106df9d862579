/*
 * Runs program startup. It first obtains the USB-UIRT service; if that throws, it shows the
 * message, logs it and shuts down. Any command-line argument selects console mode through
 * NoGUI.ConsoleApplication.Run. Otherwise it may show a splash screen, applies the configured
 * language and shows the licence dialog when no activated licence is found. It opens MainWindow
 * only if a licence is activated afterwards, and unhandled dispatcher exceptions are only logged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using JALTANIX.Logging;
using IRManager.Configuration;
using IRManager.Services;
using IRManager.I18N;

namespace IRManager
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private JALTANIX.EVNEVIO.Windows.LicenceWindow licenceWindow;

        ILogger logger = new Logger(typeof(App));

        public App()
        {
               
            DispatcherUnhandledException += Application_DispatcherUnhandledException;

            logger = new Logger(this.GetType());
            licenceWindow = new JALTANIX.EVNEVIO.Windows.LicenceWindow();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // With explicit shutdown, closing the splash screen or the licence dialog does not end
            // the program before MainWindow is shown; only the Shutdown calls below end it.
            this.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
            
            try
            {

                // Only the call matters here: building the service checks the driver version and
                // throws when it does not match.
                var uSBuirtServices = USBuirtServices.GetUSBuirtServices();

            }
            catch (ApplicationException ae)
            {
                MessageBox.Show(ae.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Hand);
                logger.LogError(ae.ToString());
                this.Shutdown();
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Hand);
                logger.LogError(ex.ToString());
                this.Shutdown();
                return;
            }

            //Console Application
            if (e.Args.Count() > 0)
            {
                NoGUI.ConsoleApplication.Run(e);
                this.Shutdown();
            }
                //GUI application
            else
            {
                SplashScreen SplashScreen;
                if (Config.GetConfig().IsSplashScreenAtStartup)
                {
                    SplashScreen = new SplashScreen(@"Images/splashscreenIR.jpg");
                    SplashScreen.Show(true);
                }

                LanguageManager.ChangeLanguage(Config.GetConfig().Language);

                Sources.LicenceManagement.Licence licence = Sources.LicenceManagement.Licence.Get();

                if (licence == null || !licence.IsLicenceActivated())
                {
                    licenceWindow.ShowDialog();
                }


                // The licence is read again because the licence dialog may have activated it; if
                // it is still not activated, the program ends without a main window.
                licence = Sources.LicenceManagement.Licence.Get();
                
                if (licence != null && licence.IsLicenceActivated())
                {
                    new MainWindow().ShowDialog();
                }
            }
            this.Shutdown();

        }

        void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Leaving Handled false keeps the default WPF behaviour, so the program still
            // terminates after the error is logged.
            e.Handled = false;
            logger.LogError("Uncaught Thread Exception : " + e.Exception.Message.ToString() + "\n" + e.Exception.StackTrace);
        }
    }
}
