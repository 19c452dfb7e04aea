using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The session's local copies of project files (reports, documents): each file's content is
    /// asked of the server once and kept under the temporary folder, in a folder of the session's
    /// own, as &lt;node ID&gt;/&lt;node name&gt;.
    /// </summary>
    internal class ProjectFiles
    {
        /// <summary>
        /// How long a request waits for the server's answer.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The requests waiting for their answer, by node ID.
        /// </summary>
        private readonly Dictionary<uint, ManualResetEvent> pending = new Dictionary<uint, ManualResetEvent>();

        /// <summary>
        /// Creates the files of a session.
        /// </summary>
        public ProjectFiles(SessionInfo session)
        {
            this.Session = session;
        }

        /// <summary>
        /// The session whose server is asked.
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// The thread that applies the server's messages; it cannot wait for an answer that it
        /// would have to read itself.
        /// </summary>
        public Thread ReadingThread { get; set; }

        /// <summary>
        /// The local path of a file's content, asked of the server when the session has no copy
        /// yet; null when the server has no such file or does not answer in time.
        /// </summary>
        public string GetPath(ISObject file)
        {
            if (file == null)
                return null;
            string path = this.LocalPath(file.ID, file.Name);
            if (File.Exists(path) || Thread.CurrentThread == this.ReadingThread)
                return File.Exists(path) ? path : null;

            ManualResetEvent arrived;
            lock (this.pending)
            {
                if (!this.pending.TryGetValue(file.ID, out arrived))
                    this.pending[file.ID] = arrived = new ManualResetEvent(false);
            }

            this.Session.SendMessage(new FileRequestMessage { NodeID = file.ID });
            arrived.WaitOne(ReplyTimeout);
            lock (this.pending)
                this.pending.Remove(file.ID);
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// Keeps (or, without content, drops) the local copy of a file that the server sent, and
        /// wakes the request waiting for it.
        /// </summary>
        public void OnFileData(FileDataMessage message)
        {
            ISObject file = this.Session.Project.FindNodeByID(message.NodeID);
            if (file != null)
            {
                string path = this.LocalPath(file.ID, file.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (message.Content != null)
                    File.WriteAllBytes(path, message.Content);
                else if (File.Exists(path))
                    File.Delete(path);
            }

            lock (this.pending)
            {
                ManualResetEvent arrived;
                if (this.pending.TryGetValue(message.NodeID, out arrived))
                    arrived.Set();
            }
        }

        /// <summary>
        /// Where the session keeps its copy of a file.
        /// </summary>
        private string LocalPath(uint id, string name)
        {
            return Path.Combine(Path.GetTempPath(), "CaldaVan", this.Session.SessionID.ToString("N"), id.ToString(), name ?? "file");
        }
    }
}
