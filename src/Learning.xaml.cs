/*
 * Window that captures up to three IR codes for one IRCode. The constructor starts a background
 * learning thread, and a 100 ms timer copies the service's progress percentage into the progress
 * bar. When the bar reaches 100, the window waits for the thread's stored code and puts it in the
 * next empty slot. It then either ends learning or starts another capture and reveals the Finish
 * button. Ending learning runs the IRCode check, may ask about a stop code, and hands the IRCode
 * to the stop-code or name window; Cancel and closing tell the service to stop learning.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using IRManager.ThreadManager;
using System.Windows.Threading;
using IRManager.Services;
using IRManager.Model;
using IRManager.Configuration;
using IRManager.Resources;

namespace IRManager
{
    /// <summary>
    /// Interaction logic for Learning.xaml
    /// </summary>
    public partial class Learning : Window
    {
        private USBuirtServices _uSBuirtServices;

        private IRCode _iRCode;

        private double _percentLearned;

        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so the tick handler can set the progress bar
        /// directly.
        /// </summary>
        private DispatcherTimer messageTimer = new DispatcherTimer();
        
        public Learning()
        {
            InitializeComponent();
            _uSBuirtServices = USBuirtServices.GetUSBuirtServices();

            this._iRCode = new IRCode();

            // The thread is a background thread, so a capture still waiting does not keep the
            // process alive.
            LearningIRCodeThread learningIRCodeThread = new LearningIRCodeThread();
            learningIRCodeThread.StartNewThread();

            btnFinish.Visibility = Visibility.Hidden;

        }

        private void pgbLearning_Loaded(object sender, RoutedEventArgs e)
        {
            messageTimer.Tick += new EventHandler(messageTimer_Tick);
            messageTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            messageTimer.Start();           
        }

        private void messageTimer_Tick(object sender, EventArgs e)
        {
           
            // The percentage is written by the learning callbacks and reset to 0 by each
            // GetUSBuirtServices call, which is how the bar drops back after one capture when the
            // next thread starts.
            this._percentLearned = _uSBuirtServices.GetPercentLearned();

            this.pgbLearning.Value = _percentLearned;

           
        }

        /// <summary>
        /// Fills Code, then Code2, then Code3, and returns true when the constant for the slot just
        /// filled equals Constants.MAX_LEARNING; if all three are already set, nothing is stored
        /// and it returns false.
        /// </summary>
        public bool Learn(string irCode)
        {
            var isLast = false;

            if (this._iRCode.Code == null)
            {
                this._iRCode.Code = irCode;

                if (Constants.FIRST_CODE == Constants.MAX_LEARNING)
                {
                    isLast = true;
                }
            }

            else if (this._iRCode.Code2 == null)
            {
                this._iRCode.Code2 = irCode;

                if (Constants.SECOND_CODE == Constants.MAX_LEARNING)
                {
                    isLast = true;
                }
            }

            else if (this._iRCode.Code3 == null)
            {
                this._iRCode.Code3 = irCode;

                if (Constants.THIRD_CODE == Constants.MAX_LEARNING)
                {
                    isLast = true;
                }
            }

            return isLast;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _uSBuirtServices.CanceledLearning();
            messageTimer.Stop();
            Close();
        }

        private void pgbLearning_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged fires only on changes, so a bar held at 100 by repeated ticks triggers
            // this once per capture.
            if (e.NewValue == 100)
            {
                // The worker stores the code in the static LearningIRCodeThread._code only after
                // progress reaches 100, so it is read from there once the worker has stored it.
                LearningIRCodeThread._codeStored.WaitOne();

                // A cancelled or failed learn leaves null here, which keeps the slot empty.
                var irCode = LearningIRCodeThread._code;

                var isLast = Learn(irCode);

                if (isLast)
                {
                    if (this._iRCode.Check())
                    {
                        MessageBox.Show(Messages.LearningFinished_Body, Messages.LearningFinished_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        LearningFinished();
                    }

                    else
                    {
                        CleanLearning();

                        MessageBox.Show(Messages.LearningFailed_Body, Messages.LearningFailed_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        Close();
                    }
                   
                }

                else
                {
                    MessageBox.Show(Messages.CodeLearned_Body, Messages.CodeLearned_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    // After a first code, the user may stop with fewer captures than
                    // Constants.MAX_LEARNING.
                    btnFinish.Visibility = Visibility.Visible;

                    // The new thread resets _codeStored before learning, so the next wait above
                    // blocks until this capture ends.
                    LearningIRCodeThread learningIRCodeThread = new LearningIRCodeThread();
                    learningIRCodeThread.StartNewThread();
                }
            }
        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Stops the capture in progress; codes already stored stay in the IRCode.
            _uSBuirtServices.CanceledLearning();

            MessageBox.Show(Messages.LearningFinished_Body, Messages.LearningFinished_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            LearningFinished();
        }

        private void LearningFinished()
        {
            if (Config.GetConfig().IsAskStopCode)
            {
                MessageBoxResult result = MessageBox.Show(Messages.IsThereStopCode_Body, Messages.IsThereStopCode_Title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);


                if (result == MessageBoxResult.Yes)
                {
                    if (Config.GetConfig().IsGewaCodeByDefault)
                    {
                        // The default stop code is set without learning one.
                        this._iRCode.CodeStop = Constants.GEWA_STOPCODE;

                        StartLearningNameWindow();
                        
                    }

                    else
                    { 
                        StartLearningStopCodeWindow();
                    }
                }
                else
                {
                    StartLearningNameWindow();
                }
            }
            else
            {
                StartLearningNameWindow();
            }
        }

        private void StartLearningNameWindow()
        {
            LearningNameWindow learningNameWindow = new LearningNameWindow(this._iRCode);
            learningNameWindow.Show();
            // The timer is stopped before Close so Window_Closing does not cancel learning again.
            CleanLearning();
            Close();
        }

        private void CleanLearning()
        {
            messageTimer.Stop();
        }

        private void StartLearningStopCodeWindow()
        {
            LearningStopCodeWindow learningStopCodeWindow = new LearningStopCodeWindow(this._iRCode);
            learningStopCodeWindow.Show();
            messageTimer.Stop();
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A running timer means a capture may still be active, for example when the window is
            // closed from its title bar; a finished flow has already stopped the timer.
            if (messageTimer.IsEnabled)
            {
                _uSBuirtServices.CanceledLearning();
                messageTimer.Stop();
            }
        }


    }
}
