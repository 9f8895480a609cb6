using System;

namespace CLI.Core
{
    /// <summary>
    /// Thrown by a command that fails; the engine prints the message and returns -1.
    /// </summary>
    public class CLIExecutionException : Exception
    {
        public CLIExecutionException(string message)
            : base(message)
        {
        }

        public CLIExecutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
