using System;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// Carries an error: a text and the exception behind it, if any.
    /// </summary>
    public class ErrorArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for an exception; the text is the exception's message.
        /// </summary>
        public ErrorArgs(Exception exception)
            : this(exception != null ? exception.Message : string.Empty, exception)
        {
        }

        /// <summary>
        /// Creates the arguments for an error text and its exception (which may be null).
        /// </summary>
        public ErrorArgs(string text, Exception exception)
        {
            this.Text = text;
            this.Exception = exception;
        }

        /// <summary>
        /// The error text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The exception, or null.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Returns the text and the exception.
        /// </summary>
        public override string ToString()
        {
            return this.Exception == null ? this.Text : this.Text + Environment.NewLine + this.Exception;
        }
    }
}
