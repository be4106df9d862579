using System.Threading;
using IRManager.Services;

namespace IRManager.ThreadManager
{
    /// <summary>
    /// Runs one blocking learn on its own background STA thread.
    /// </summary>
    public class LearningIRCodeThread
    {
        /// <summary>
        /// Static, so it holds the latest result from any instance; null when that learn failed or
        /// was cancelled.
        /// </summary>
        public static string _code;

        /// <summary>
        /// Set once the latest thread has stored its result in _code; reset when a thread starts.
        /// </summary>
        public static readonly ManualResetEvent _codeStored = new ManualResetEvent(false);

        /// <summary>
        /// Method who learns an IR code in a thread.
        /// </summary>
        private void ThreadStartingPoint()
        {
            _code = USBuirtServices.GetUSBuirtServices().LearnIRCodePronto();
            _codeStored.Set();
        }

        /// <summary>
        /// Method who start the thread.
        /// </summary>
        public void StartNewThread()
        {
            _codeStored.Reset();
            Thread thread = new Thread(new ThreadStart(ThreadStartingPoint));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();                      
        }
    }
}
