// Stand-in for the USB-UIRT driver's .NET wrapper: the arguments of the Controller's events.
using System;
using System.ComponentModel;

namespace UsbUirt
{
    public class TransmitCompletedEventArgs : AsyncCompletedEventArgs
    {
        public TransmitCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public class LearningEventArgs : EventArgs
    {
        public LearningEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; private set; }
    }

    public class LearnCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LearnCompletedEventArgs(string code, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Code = code;
        }

        public string Code { get; private set; }
    }
}
