using System.Reflection;
using IRManager.Model;

namespace IRManager.Util
{
    public static class Clipboard
    {
        /// <summary>
        /// Puts on the clipboard the command line that sends this code or group through the start
        /// without windows: the program's full path in quotes, a space, the name.
        /// </summary>
        public static void ToClipboard(IRClass iRClass)
        {
            string command = "\"" + Assembly.GetEntryAssembly().Location + "\" " + iRClass.Name;
            System.Windows.Clipboard.SetText(command);
        }
    }
}
