/*
 * Shows all IR codes and groups in a data grid and sends its buttons and menu items to the
 * matching actions. The grid is filled from Services.DataRetriever.GetAllCodes when the window is
 * built, after a successful code or group deletion, and again each time the window is activated.
 * Deleting goes through the DAO factory, and selecting a row copies that item to the clipboard.
 * One update object handles both the automatic check at load time and the manual check from the
 * menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IRManager.Persistance.Factories;
using IRManager.Persistance.Exceptions;
using IRManager.Model;
using IRManager.ThreadManager;
using System.Diagnostics;
using System.Collections.ObjectModel;

using JALTANIX.Logging;
using JALTANIX.USBuirt.Windows;
using IRManager.Resources;

namespace IRManager
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in the constructor after the first grid load; only the IR code deletion handler
        /// writes to it.
        /// </summary>
        private ILogger logger;
        private ObservableCollection<Object> iRCodes;
        public EventHandler<EventArgs> licenceWindow_Force_Close { get; set; }
        /// <summary>
        /// The constructor sets DataContext to this window so XAML bindings can reach this
        /// property, but UpdateDataGrid writes the field and ItemsSource directly without going
        /// through the setter.
        /// </summary>
        public ObservableCollection<Object> IRCodes
        {
            get { return iRCodes; }
            set { iRCodes = value; }
        }
        /// <summary>
        /// Created once per window and used by Window_Loaded for the automatic check and by
        /// mitUpdate_Click for the manual one.
        /// </summary>
        Update update = new Update("http://updates.example/soft/irmanager", "version.txt", "setup.exe", "IRManager");

        public MainWindow()
        {
            this.InitializeComponent();
            // DataContext is set before the first load so bindings resolve against this window;
            // the logger is created only after UpdateDataGrid has run.
            this.DataContext = this;
            UpdateDataGrid();
            logger=new Logger(this.GetType());

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Object o = dgIRCodes.SelectedItem;

            if (o == null)
            {
                return;
            }

            // The type must match exactly: an instance of a subclass of IRCode or IRGroup matches
            // neither branch, so nothing is deleted.
            if (o.GetType().Equals(typeof(IRCode)))
            {
                IRCode iRCode = (IRCode)dgIRCodes.SelectedItem;
                MessageBoxResult boxResult = MessageBox.Show(Messages.AreYouSureYouWantToDeleteThisIRCode_Body, Messages.AreYouSureYouWantToDeleteThisIRCode_Title, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (boxResult == MessageBoxResult.Yes)
                {
                    // The grid is refreshed only when Delete returns normally; a code still in use
                    // is logged as info and a missing code as a warning, each followed by a
                    // message box, and the grid keeps its rows.
                    try
                    {
                        AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().Delete(iRCode);
                        UpdateDataGrid();
                    }
                    catch (IRCodeCurrentlyUsedException ex)
                    {
                        logger.LogInfoMessage(ex.ToString());
                        MessageBox.Show(Messages.IRCodeCannotBeDeleted_Body, Messages.IRCodeCannotBeDeleted_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    catch (IRCodeNotFoundException ex)
                    {
                        logger.LogWarningMessage(ex.ToString());
                        MessageBox.Show(Messages.IRCodeNotFound_Body, Messages.IRCodeNotFound_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }

            else if (o.GetType().Equals(typeof(IRGroup)))
            {
                IRGroup iRGroup = (IRGroup)dgIRCodes.SelectedItem;
                MessageBoxResult boxResult = MessageBox.Show(Messages.AreYouSureYouWantToDeleteThisIRGroup_Body, Messages.AreYouSureYouWantToDeleteThisIRGroup_Title, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (boxResult == MessageBoxResult.Yes)
                {
                    AbstractDAOFactory.GetDAOFactory().GetIRGroupDAO().Delete(iRGroup);
                    UpdateDataGrid();
                }
            }
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            Object o = dgIRCodes.SelectedItem;
            // The selection is passed on unchanged, whether it is an IRCode, an IRGroup or null.
            TestIRCodeThread testIRCodeThread = new TestIRCodeThread(o);
            testIRCodeThread.StartNewThread();
        }

        private void Learn()
        {
            Learning learning = new Learning();
            learning.ShowDialog();
        }

        private void mitLearn_Click(object sender, RoutedEventArgs e)
        {
            Learn();
        }

        private void btnLearn_Click(object sender, RoutedEventArgs e)
        {
            Learn();
        }

        /// <summary>
        /// Replaces the whole collection with a new one from DataRetriever and points the grid at
        /// it, instead of changing the old collection in place.
        /// </summary>
        public void UpdateDataGrid()
        {
            this.iRCodes = Services.DataRetriever.GetAllCodes();
            this.dgIRCodes.ItemsSource = iRCodes;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, including the return from a modal dialog this window
            // opened, so codes learned, composed or renamed there show up without a manual
            // refresh.
            UpdateDataGrid();
        }

        private void btnQuit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void mitQuit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void mitAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.ShowDialog();
            
        }

        private void dgIRCodes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any non-null IRCode or IRGroup selection goes to the clipboard straight away; there
            // is no separate copy command, and the exact type match works as in btnDelete_Click.
            Object o = ((DataGrid)sender).SelectedItem;
            if (o != null)
            {
                if (o.GetType().Equals(typeof(IRCode)))
                {
                    IRCode iRCode = (IRCode)o;
                    IRManager.Util.Clipboard.ToClipboard(iRCode);
                }
                else if (o.GetType().Equals(typeof(IRGroup)))
                {
                    IRGroup iRGroup = (IRGroup)o;
                    IRManager.Util.Clipboard.ToClipboard(iRGroup);
                }
            }
        }


        private void mitCompose_Click(object sender, RoutedEventArgs e)
        {
            this.OpenComposeWindow();
        }

        private void mitConfiguration_Click(object sender, RoutedEventArgs e)
        {
            IRManager.Windows.ConfigurationWindow configWindow = new Windows.ConfigurationWindow();
            configWindow.ShowDialog();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The automatic check runs only when the configuration turns it on; if Control returns
            // true, the main window closes right after loading.
            if (Configuration.Config.GetConfig().IsAutomaticUpdate)
            {
                if (update.Control(UpdateType.AUTO))
                {
                    this.Close();
                }
            }
        }

        private void mitUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The result is ignored here, so the window stays open whatever Control returns.
            update.Control(UpdateType.MANUAL);
        }

        private void OpenComposeWindow()
        {
            IRManager.Windows.ComposeWindow composeWindow = new Windows.ComposeWindow();
            composeWindow.ShowDialog();
        }

        private void btnCompose_Click(object sender, RoutedEventArgs e)
        {
            this.OpenComposeWindow();
        }

        private void mitManual_Click(object sender, RoutedEventArgs e)
        {
            // Opens the manual by a relative file name, found from the process working directory,
            // using the program the shell links to that file type.
            Process.Start("IRManager.pdf");
        }

        private void btnRename_Click(object sender, RoutedEventArgs e)
        {
            Object o = dgIRCodes.SelectedItem;
            // The selection is cast to IRClass, the base class of IRCode, and given straight to
            // the rename dialog.
            IRManager.LearningNameWindow learningName = new LearningNameWindow((IRClass)o);
            learningName.ShowDialog();
        }

    }
}
