/*
 * Immutable event data carrying a progress number and an optional message.
 */
using System;

namespace BrireVel.Controls
{
    public class TaskProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves Message null; use the two-argument constructor to attach text.
        /// </summary>
        public TaskProgressEventArgs(int progress)
        {
            _progress = progress;
        }

        public TaskProgressEventArgs(int progress, string message)
        {
            _progress = progress;
            _message = message;
        }

        private int _progress;
        public int Progress
        { get { return _progress; } }

        private string _message;
        public string Message
        { get { return _message; } }
    }
}
