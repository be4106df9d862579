namespace JALTANIX.Logging
{
    /// <summary>
    /// Writes the program's messages to its log, by level.
    /// </summary>
    public interface ILogger
    {
        void LogError(string message);

        void LogWarningMessage(string message);

        void LogInfoMessage(string message);
    }
}
