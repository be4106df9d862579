namespace IRManager
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Threading;
	
	using IRManager.Services;
	using IRManager.Model;
	using IRManager.ThreadManager;
	
	/// <summary>
	/// Window use to learn stop code
	/// </summary>
	public partial class LearningStopCodeWindow : Window
	{
		#region Attributes
		
		#region _uSBuirtServices
		
		/// <summary>
		/// _uSBuirtServices
		/// </summary>
		/// <see cref="USBuirtServices"/>
		private USBuirtServices _uSBuirtServices;
		
		#endregion
		
		#region _iRCode
		
		/// <summary>
		/// _iRCode
		/// </summary>
		/// <see cref="IRCode"/>
		private IRCode _iRCode;
		
		#endregion
		
		#region _percentLearned
		
		/// <summary>
		/// Percent of the learning of the stop code
		/// </summary>
		private double _percentLearned;
		
		#endregion
		
		#region messageTimer
		
		/// <summary>
		/// Timer for check learning progression
		/// </summary>
		private System.Windows.Threading.DispatcherTimer messageTimer = new System.Windows.Threading.DispatcherTimer();
		
		#endregion
		
		#endregion
		
		#region Constructors
		
		#region LearningStopCodeWindow
		
		/// <summary>
		/// LearningStopCodeWindow Constructor
		/// </summary>
		public LearningStopCodeWindow(IRCode iRCode)
		{
			InitializeComponent();
			_uSBuirtServices=USBuirtServices.GetUSBuirtServices();
			_iRCode=iRCode;
			
			// Starts learning on a background thread as soon as the window is built; its result is
			// read later from LearningIRCodeThread._code.
			LearningIRCodeThread thread=new LearningIRCodeThread();
			thread.StartNewThread();
		}
		
		#endregion
		
		#endregion
		
		#region Events methods
		
		#region pgbLearning_Loaded
		
		/// <summary>
		/// Progress bar loaded, let's check learning progression 
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">RoutedEventArgs</param>
		private void pgbLearning_Loaded(object sender, RoutedEventArgs e)
		{
			// The handler is attached on Loaded; if Loaded fires again the tick handler is
			// attached twice.
			messageTimer.Tick += new EventHandler(messageTimer_Tick);

            // Polls progress every 100 ms, so the bar can lag the device by up to one interval.
            messageTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            messageTimer.Start();
			
		}
				
		#endregion
		
		#region messageTimer_Tick
		
		/// <summary>
		/// Change the value of the progress bar
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void messageTimer_Tick(object sender, EventArgs e)
		{

            _percentLearned = _uSBuirtServices.GetPercentLearned();

		    
            pgbLearning.Value = _percentLearned;

            // Finish is only offered once some progress exists, so a forced finish always has
            // partial data to work from.
            if(!btnFinish.IsEnabled && _percentLearned>0)
            {
                btnFinish.IsEnabled = true;
            }
		}
		
		#endregion
		
		#region pgbLearning_ValueChanged
		
		/// <summary>
		/// Learning is finished, let's return the values and close the window
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void pgbLearning_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Only an exact value of 100 ends learning here; a value that stops short of 100 waits
			// for Finish or Cancel.
			if(e.NewValue==100)
			{
				// Waits until the learning thread has published _code before it is read.
				LearningIRCodeThread._codeStored.WaitOne();
                string irCode=LearningIRCodeThread._code;
                Learn(irCode);
                LearningFinished();
			}
		}
		
		#endregion
		
		#region btnFinish_Click
		
		/// <summary>
		/// Force the learning to be confirm, even if it's not 100%
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnFinish_Click(object sender, RoutedEventArgs e)
		{	
			if(pgbLearning.Value>0)
			{
				_uSBuirtServices.Bursted();
				LearningFinished();
			}
		}
		
		#endregion
		
		#region btnCancel_Click
		
		/// <summary>
		/// Cancel learning
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Cancel();
		}
		
		#endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (messageTimer.IsEnabled)
            {
                // The timer is still running only if learning neither finished nor was cancelled,
                // so closing the window by other means stops the device here too.
                _uSBuirtServices.CanceledLearning();
                messageTimer.Stop();
            }
        }

		#endregion
		
		#region Methods

        #region LearningFinished
		
		/// <summary>
		/// Learning is finished, get results and save them
		/// </summary>
		private void LearningFinished()
		{		
            // Waits until the learning thread has stored its code after Bursted or a 100% value.
            LearningIRCodeThread._codeStored.WaitOne();
            // Overwrites any value set by Learn with the thread's latest code.
            _iRCode.CodeStop=LearningIRCodeThread._code;


            // Learning is stopped and the timer halted before the message box, so ticks do not
            // keep updating a window that is about to close.
            _uSBuirtServices.CanceledLearning();
            messageTimer.Stop();

            //Warn user
            System.Windows.MessageBox.Show(IRManager.Resources.Messages.LearningFinished_Body, IRManager.Resources.Messages.LearningFinished_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

            // The naming window gets the same IRCode object, now carrying CodeStop, and saves it
            // itself.
            LearningNameWindow learningNameWindow = new LearningNameWindow(_iRCode);
            learningNameWindow.Show();

            //Close window
            this.Close();
		}
        #endregion
		
        #region Learn
		
		/// <summary>
		/// Store the learned stop code
		/// </summary>
		/// <param name="irCode">string</param>
		public void Learn(string irCode)
		{
            _iRCode.CodeStop = irCode;
		}
		
		#endregion

        #region Cancel
        
        /// <summary>
        /// Cancel learning
        /// </summary>
        private void Cancel()
        {
            _uSBuirtServices.CanceledLearning();
            messageTimer.Stop();
            this.Close();
        }
        
        #endregion

        #endregion

    }// End LearningStopCodeWindow
}// End namespace
