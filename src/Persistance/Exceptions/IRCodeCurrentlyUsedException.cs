using System;

namespace IRManager.Persistance.Exceptions
{
    /// <summary>
    /// Thrown when a code still used by a group or a component is deleted
    /// </summary>
    public class IRCodeCurrentlyUsedException : Exception
    {
        public IRCodeCurrentlyUsedException(string message)
            : base(message)
        {
        }
    }
}
