// Stand-in for the USB-UIRT driver's .NET wrapper. It drives no device. What the remote sends is
// read from the text file named by USBUIRT_REMOTE_FILE, one code a line: each learn takes the first
// line and removes it from the file, and with no line it waits as the device waits for a key.
// Each transmission appends its code and repeat count, tab-separated, to the text file named by
// USBUIRT_SENT_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UsbUirt
{
    public class Controller
    {
        public const string RemoteFileVariable = "USBUIRT_REMOTE_FILE";

        public const string SentFileVariable = "USBUIRT_SENT_FILE";

        private static readonly object _fileLock = new object();

        private LearnSession _session;

        public delegate void TransmitCompletedEventHandler(object sender, TransmitCompletedEventArgs e);

        public delegate void LearningEventHandler(object sender, LearningEventArgs e);

        public delegate void LearnCompletedEventHandler(object sender, LearnCompletedEventArgs e);

        public event TransmitCompletedEventHandler TransmitCompleted;

        public event LearningEventHandler Learning;

        public event LearnCompletedEventHandler LearnCompleted;

        public static int DriverVersion
        {
            get { return 0x100; }
        }

        public void Transmit(string code, CodeFormat codeFormat, int repeatCount, TimeSpan inactivityWaitTime)
        {
            string path = Environment.GetEnvironmentVariable(SentFileVariable);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            lock (_fileLock)
            {
                File.AppendAllText(path, code + "\t" + repeatCount + Environment.NewLine);
            }
        }

        public void TransmitAsync(string code, CodeFormat codeFormat, int repeatCount, TimeSpan inactivityWaitTime, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    Transmit(code, codeFormat, repeatCount, inactivityWaitTime);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                TransmitCompletedEventHandler handler = TransmitCompleted;
                if (handler != null)
                {
                    handler(this, new TransmitCompletedEventArgs(error, false, userState));
                }
            });
        }

        /// <summary>
        /// Waits for a line of the remote file, reports progress from 10 to 100 over about a
        /// second, then completes with that line as the code.
        /// </summary>
        public void LearnAsync(CodeFormat codeFormat, LearnCodeModifier codeModifier, object userState)
        {
            LearnSession session = new LearnSession();
            _session = session;
            Thread thread = new Thread(delegate () { Learn(session, userState); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void LearnAsyncCancel(object userState)
        {
            LearnSession session = _session;
            if (session != null)
            {
                Complete(session, null, null, true, userState);
            }
        }

        /// <summary>
        /// Ends the learn at once with what has been received so far.
        /// </summary>
        public void LearnBurstedCode()
        {
            LearnSession session = _session;
            if (session != null)
            {
                session.Bursted = true;
            }
        }

        private void Learn(LearnSession session, object userState)
        {
            string code = null;
            while (code == null && !session.Completed && !session.Bursted)
            {
                code = TakeRemoteLine();
                if (code == null)
                {
                    Thread.Sleep(50);
                }
            }
            for (int progress = 10; code != null && progress <= 100 && !session.Completed && !session.Bursted; progress += 10)
            {
                Thread.Sleep(100);
                lock (session)
                {
                    LearningEventHandler learning = Learning;
                    if (learning != null && !session.Completed)
                    {
                        learning(this, new LearningEventArgs(progress));
                    }
                }
            }
            Exception error = code == null ? new InvalidOperationException("No IR code was received.") : null;
            Complete(session, code, error, false, userState);
        }

        /// <summary>
        /// Raises LearnCompleted for the session unless it has completed already, so that a learn
        /// completes once, by its cancel or by its own end, whichever comes first.
        /// </summary>
        private void Complete(LearnSession session, string code, Exception error, bool cancelled, object userState)
        {
            lock (session)
            {
                if (session.Completed)
                {
                    return;
                }
                session.Completed = true;
                LearnCompletedEventHandler completed = LearnCompleted;
                if (completed != null)
                {
                    completed(this, new LearnCompletedEventArgs(code, error, cancelled, userState));
                }
            }
        }

        private static string TakeRemoteLine()
        {
            string path = Environment.GetEnvironmentVariable(RemoteFileVariable);
            lock (_fileLock)
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return null;
                }
                List<string> lines = new List<string>(File.ReadAllLines(path));
                if (lines.Count == 0)
                {
                    return null;
                }
                string line = lines[0];
                lines.RemoveAt(0);
                File.WriteAllLines(path, lines);
                return line;
            }
        }

        private class LearnSession
        {
            public volatile bool Completed;

            public volatile bool Bursted;
        }
    }
}
