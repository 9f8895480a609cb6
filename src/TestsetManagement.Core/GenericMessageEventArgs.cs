using System;

namespace TestsetManagement.Core
{
    /// <summary>
    /// Carries a progress message raised by TestsetManager.
    /// </summary>
    public class GenericMessageEventArgs : EventArgs
    {
        public GenericMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
