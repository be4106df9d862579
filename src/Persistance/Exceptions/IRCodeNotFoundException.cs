using System;

namespace IRManager.Persistance.Exceptions
{
    /// <summary>
    /// Thrown when a code is not in the database
    /// </summary>
    public class IRCodeNotFoundException : Exception
    {
        public IRCodeNotFoundException(string message)
            : base(message)
        {
        }
    }
}
