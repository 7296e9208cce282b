using System;

namespace DriverAssistant.Mobile.Controls
{
    /// <summary>
    /// Event args class used to pass exceptions in events
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor, so handlers see the exception it was built with.
        /// </summary>
        public Exception Exception { get; private set; }

        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
