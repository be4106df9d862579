using System;

namespace IRManager.Persistance.Exceptions
{
    /// <summary>
    /// Thrown when a group's name is already taken
    /// </summary>
    public class IRGroupAlreadyInDatabaseException : Exception
    {
        public IRGroupAlreadyInDatabaseException(string message)
            : base(message)
        {
        }
    }
}
