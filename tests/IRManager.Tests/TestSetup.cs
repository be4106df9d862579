using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using IRManager.Configuration;
using UsbUirt;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IRManager.Tests
{
    /// <summary>
    /// Starts every run on an empty database and points the USB-UIRT stand-in at this run's files.
    /// </summary>
    static class TestSetup
    {
        public static readonly string RemoteFile = Path.Combine(Path.GetTempPath(), "irmanager-tests-remote.txt");

        public static readonly string SentFile = Path.Combine(Path.GetTempPath(), "irmanager-tests-sent.txt");

        [ModuleInitializer]
        internal static void Initialize()
        {
            File.Delete(Constants.DIRECTORY_PATH + "\\" + Constants.DATABASE_NAME);
            File.WriteAllText(RemoteFile, "");
            File.WriteAllText(SentFile, "");
            Environment.SetEnvironmentVariable(Controller.RemoteFileVariable, RemoteFile);
            Environment.SetEnvironmentVariable(Controller.SentFileVariable, SentFile);
        }

        /// <summary>
        /// A key press on the remote: the next learn receives this code.
        /// </summary>
        public static void Press(string code)
        {
            File.AppendAllText(RemoteFile, code + Environment.NewLine);
        }

        /// <summary>
        /// The codes sent since the last call, in order, without their repeat counts; waits up to
        /// five seconds for at least the expected number.
        /// </summary>
        public static string[] TakeSent(int expected = 0)
        {
            for (int i = 0; i < 50 && File.ReadAllLines(SentFile).Length < expected; i++)
            {
                Thread.Sleep(100);
            }
            string[] sent = File.ReadAllLines(SentFile).Select(line => line.Split('\t')[0]).ToArray();
            File.WriteAllText(SentFile, "");
            return sent;
        }
    }
}
