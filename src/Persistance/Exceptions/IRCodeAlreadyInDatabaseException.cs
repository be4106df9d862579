using System;

namespace IRManager.Persistance.Exceptions
{
    /// <summary>
    /// Thrown when a code's name is already taken
    /// </summary>
    public class IRCodeAlreadyInDatabaseException : Exception
    {
        public IRCodeAlreadyInDatabaseException(string message)
            : base(message)
        {
        }
    }
}
