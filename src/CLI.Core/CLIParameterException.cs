using System;

namespace CLI.Core
{
    /// <summary>
    /// Thrown by a command whose arguments are wrong; the engine prints the message and the usage.
    /// </summary>
    public class CLIParameterException : Exception
    {
        public CLIParameterException(string message)
            : base(message)
        {
        }
    }
}
