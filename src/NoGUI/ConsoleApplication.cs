using System.Windows;

namespace IRManager.NoGUI
{
    /// <summary>
    /// The start without windows, for other programs to call: "IRManager.exe NAME" sends the code
    /// or group named NAME once.
    /// </summary>
    public static partial class ConsoleApplication
    {
        public static void Run(StartupEventArgs e)
        {
            Send(e.Args[0]);
        }
    }
}
