/*
 * Wraps a single UsbUirt Controller for sending and learning IR codes. Sending calls TransmitAsync
 * and waits up to five seconds on a ManualResetEvent that the completion handler sets. Learning
 * calls LearnAsync and loops until mc_LearnCompleted stores its arguments or CanceledLearning
 * raises the cancel flag. Meanwhile, mc_Learning stores progress that the UI reads through
 * GetPercentLearned. A successful learn also changes the format that later sends use.
 */
using UsbUirt;
using System.Threading;
using System;

namespace IRManager.Services
{
    class USBuirtServices
    {
        private string _irCode;

        /// <summary>
        /// Pronto until a successful learn sets it to the learned format; both send methods use it.
        /// </summary>
        private CodeFormat _transmitFormat = CodeFormat.Pronto;

        /// <summary>
        /// Null while a learn is waiting; set by mc_LearnCompleted, which ends the wait loop in
        /// TestLearn.
        /// </summary>
        private LearnCompletedEventArgs _learnCompletedEventArgs;

        private Controller _mc;

        private static USBuirtServices _uSBuirtServices = null;

        private double _percent;

        /// <summary>
        /// Raised by CanceledLearning and cleared by the learn loop when it stops.
        /// </summary>
        private bool _learningCanceled;

        /// <summary>
        /// Method who returns the controller of thread
        /// </summary>
        /// <returns></returns>
        public Controller GetController()
        {
            return this._mc;
        }

        /// <summary>
        /// Method who gets and initialize the Singleton
        /// </summary>
        /// <returns></returns>
        public static USBuirtServices GetUSBuirtServices()
        {
            if (_uSBuirtServices == null)
            {
                _uSBuirtServices = new USBuirtServices();
            }

            // Every call resets progress to 0, including the one a learning thread makes before it
            // starts learning.
            _uSBuirtServices._percent = 0;

            return _uSBuirtServices;
        }

        private USBuirtServices()
        {
            // A throw here leaves _uSBuirtServices null, so the error reaches the caller of
            // GetUSBuirtServices and the next call tries again.
            if (Controller.DriverVersion != 0x100)
                throw new Exception("ERROR: Invalid uuirtdrv version!");
            _mc = new Controller();

        }
           
        
        /// <summary>
        /// Method who emit following a blocking type
        /// </summary>
        /// <param name="code"></param>
        public void SendIRCodeBlocking(string code)
        {
           
            try
            {
                _mc.Transmit(code, _transmitFormat, 1 , TimeSpan.Zero);
            }
            catch (Exception ex)
            {
                throw new Exception("ERROR calling Transmit!", ex);
            }
        }
        
        /// <summary>
        /// Method who emits following a non blocking type
        /// </summary>
        /// <param name="code"></param>
        /// <param name="time"></param>
        public void SendIRCodeNonBlocking(string code, int time = 1)
        {
            using (ManualResetEvent manResetEvent = new ManualResetEvent(false))
            {
                // The handler is added per call and removed in finally; removing a new delegate
                // for the same method works because delegates compare by target and method.
                _mc.TransmitCompleted += new Controller.TransmitCompletedEventHandler(mc_TransmitCompleted);
                try
                {  
                    try
                    {
                        _mc.TransmitAsync(code, _transmitFormat, time ,  TimeSpan.Zero, manResetEvent);
                        // The timeout exception is thrown inside the inner try, so callers see it
                        // wrapped as "ERROR calling TransmitAsync!" with the timeout as the inner
                        // exception.
                        if (!manResetEvent.WaitOne(5000, false))
                        {
                            throw new Exception("ERROR: Timeout error waiting for IR to finish!");
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("ERROR calling TransmitAsync!", ex);
                    }
                }
                finally
                {
                    _mc.TransmitCompleted -= new Controller.TransmitCompletedEventHandler(mc_TransmitCompleted);
                }
            }
        }

        public string LearnIRCodePronto()
        {
           return TestLearn(_mc, CodeFormat.Pronto, LearnCodeModifier.None);
        }

        public string LearnIRCodeUIRTRaw()
        {
            return TestLearn(_mc, CodeFormat.Uuirt,  LearnCodeModifier.None);
        }

        public string LearnIRCodeUIRTStruct()
        {
            return TestLearn(_mc, CodeFormat.Uuirt, LearnCodeModifier.ForceStruct);
        }
            
        private void mc_TransmitCompleted(object sender, TransmitCompletedEventArgs e)
        {
            ManualResetEvent waitHandle = e.UserState as System.Threading.ManualResetEvent;
            // The event passed as user state to TransmitAsync comes back here and releases the
            // waiting sender.
            waitHandle.Set();
        }

        private string TestLearn(Controller mc, CodeFormat learnFormat,  LearnCodeModifier learnCodeModifier)
        {
            // Cleared first so the loop below waits for this learn's completion, not a previous
            // one.
            _learnCompletedEventArgs = null;

            mc.Learning += new Controller.LearningEventHandler(mc_Learning);
            mc.LearnCompleted += new Controller.LearnCompletedEventHandler(mc_LearnCompleted);

            try
            {

                try
                {
                    mc.LearnAsync(learnFormat, learnCodeModifier, _learnCompletedEventArgs);
                }
                catch (Exception ex)
                {
                    throw new Exception("ERROR calling LearnAsync!", ex);
                }
                // Checks the two fields repeatedly until completion or cancellation.
                while (_learnCompletedEventArgs == null)
                {
                    if(this._learningCanceled && _learnCompletedEventArgs == null)
                    {
                        this._learningCanceled = false;
                        this._percent = 0;
                        // After a cancel the arguments are still null, so the method returns null
                        // below.
                        mc.LearnAsyncCancel(_learnCompletedEventArgs);
                        Console.WriteLine("Thread éteint");
                        break;
                    }
                    
                }

                

                // A completed learn counts only when it was neither cancelled nor failed;
                // otherwise the result is null.
                if (_learnCompletedEventArgs != null && !_learnCompletedEventArgs.Cancelled && _learnCompletedEventArgs.Error == null)
                {
                    this._irCode = _learnCompletedEventArgs.Code;
                    this._transmitFormat = learnFormat;

                    return this._irCode;
                }

                return null;

            }
            finally
            {
                // Handlers are removed so a later learn does not receive duplicate events.
                mc.Learning -= new Controller.LearningEventHandler(mc_Learning);
                mc.LearnCompleted -= new Controller.LearnCompletedEventHandler(mc_LearnCompleted);
            }            
        }

        private void mc_Learning(object sender, LearningEventArgs e)
        {
            this._percent = e.Progress;
        }

        private void mc_LearnCompleted(object sender, LearnCompletedEventArgs e)
        {           
            this._learnCompletedEventArgs = e;           
        }

        public double GetPercentLearned()
        {
            return this._percent;
        }

        public void CanceledLearning()
        {
            // Takes effect only while no learn has completed since the last TestLearn began. If no
            // learn is running, the flag stays set and the next TestLearn stops on its first loop
            // pass unless that learn has already completed.
            if(this._learnCompletedEventArgs == null)
            {
                this._percent = 0;
                this._learningCanceled = true;
            }
        }

        public void Bursted()
        {
            this._mc.LearnBurstedCode();
        }
    }
}
