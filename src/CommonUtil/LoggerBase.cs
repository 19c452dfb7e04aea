using System;
using System.IO;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// Writes log lines either to an event handler or to a file.
    /// </summary>
    public class LoggerBase
    {
        private readonly object syncRoot = new object();

        /// <summary>
        /// Creates a logger that passes each line to the output handler.
        /// </summary>
        /// <param name="output">Receives each line.</param>
        /// <param name="source">Text put in front of each line, or null.</param>
        /// <param name="timeStamp">True to put the date and time in front of each line.</param>
        public LoggerBase(EventHandler<LogMessageArgs> output, string source, bool timeStamp)
        {
            this.Output = output;
            this.Source = source;
            this.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Creates a logger that appends each line to a file.
        /// </summary>
        /// <param name="fileName">The log file; created when missing.</param>
        /// <param name="source">Text put in front of each line, or null.</param>
        /// <param name="timeStamp">True to put the date and time in front of each line.</param>
        public LoggerBase(string fileName, string source, bool timeStamp)
        {
            this.FileName = fileName;
            this.Source = source;
            this.TimeStamp = timeStamp;
        }

        /// <summary>
        /// The handler that receives each line, or null for a file logger.
        /// </summary>
        public EventHandler<LogMessageArgs> Output { get; private set; }

        /// <summary>
        /// The log file, or null for a handler logger.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Text put in front of each line, or null.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// True when each line starts with the date and time.
        /// </summary>
        public bool TimeStamp { get; private set; }

        /// <summary>
        /// Writes one line. Failures to write the file are ignored.
        /// </summary>
        public void Write(string text)
        {
            string line = text ?? string.Empty;
            if (!string.IsNullOrEmpty(this.Source))
            {
                line = this.Source + ": " + line;
            }

            if (this.TimeStamp)
            {
                line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line;
            }

            if (this.Output != null)
            {
                this.Output(this, new LogMessageArgs(line));
            }

            if (this.FileName != null)
            {
                lock (this.syncRoot)
                {
                    try
                    {
                        File.AppendAllText(this.FileName, line + Environment.NewLine);
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
        }
    }
}
