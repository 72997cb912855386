/*
 * Event payload holding an error message and code, both fixed at construction, plus a public
 * handled flag that starts false.
 */
using System;

namespace SolleTo.Infrastructure
{
    public class ErrorEventArguments : EventArgs
    {
        public bool handled;
        /// <summary>
        /// When no code is passed, the code is -1.
        /// </summary>
        public ErrorEventArguments(string message, int errorCode = -1)
        {
            Message = message;
            ErrorCode = errorCode;
            handled = false;
        }
        public string Message { get; private set; }
        public int ErrorCode { get; private set; }
    }
}
