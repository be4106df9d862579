using System.Windows.Threading;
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
        /// Method who learns an IR code in a thread.
        /// </summary>
        private void ThreadStartingPoint()
        {
            _code = USBuirtServices.GetUSBuirtServices().LearnIRCodePronto();            
            // After learning, the thread stays in a dispatcher loop; as a background thread it
            // ends with the process.
            Dispatcher.Run();

        }

        /// <summary>
        /// Method who start the thread.
        /// </summary>
        public void StartNewThread()
        {
            Thread thread = new Thread(new ThreadStart(ThreadStartingPoint));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();                      
        }
    }
}
