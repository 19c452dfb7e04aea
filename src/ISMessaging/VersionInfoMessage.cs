using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The server's reply to a GetVersionInfoMessage: the versions of its files.
    /// </summary>
    [Serializable]
    public class VersionInfoMessage : MessageBase
    {
        /// <summary>
        /// Creates a message with an empty list.
        /// </summary>
        public VersionInfoMessage()
            : base(eMessageType.mtVersionInfo)
        {
            this.VersionInfoList = new List<VersionInfo>();
        }

        /// <summary>
        /// The version of one file.
        /// </summary>
        [Serializable]
        public class VersionInfo
        {
            /// <summary>
            /// The file's assembly name, "Name, Version=..., Culture=..., PublicKeyToken=...".
            /// </summary>
            public string Filename { get; set; }

            /// <summary>
            /// The file version.
            /// </summary>
            public string Version { get; set; }

            /// <summary>
            /// The file date.
            /// </summary>
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// The files and their versions.
        /// </summary>
        public List<VersionInfo> VersionInfoList { get; set; }
    }
}
