using System.Threading;
using IRManager.Model;
using IRManager.Services;

namespace IRManager.ThreadManager
{
    /// <summary>
    /// Sends a code or a group once on its own background thread.
    /// </summary>
    public class TestIRCodeThread
    {
        /// <summary>
        /// The item to send: an IRCode or an IRGroup; anything else, such as null when nothing is
        /// selected, sends nothing.
        /// </summary>
        private object _item;

        public TestIRCodeThread(object item)
        {
            _item = item;
        }

        /// <summary>
        /// Method who sends the item through the overload of its type.
        /// </summary>
        private void ThreadStartingPoint()
        {
            if (_item is IRCode)
            {
                EmitterServices.Emit((IRCode)_item, 1);
            }
            else if (_item is IRGroup)
            {
                EmitterServices.Emit((IRGroup)_item, 1);
            }
        }

        /// <summary>
        /// Method who start the thread.
        /// </summary>
        public void StartNewThread()
        {
            Thread thread = new Thread(new ThreadStart(ThreadStartingPoint));
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
