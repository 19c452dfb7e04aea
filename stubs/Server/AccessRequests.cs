// Plain stand-in for the real server (which commands panels and is not rebuilt): the downloads
// of the Access Management view's Access Sets and Holidays & Time Zones tabs. There is no device
// behind them, so each is accepted as done at once.
using System;
using System.Collections.Generic;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Answers Download (a panel's access entries, time zones or holidays) and Download Assigned
    /// Cards (an access set's cards) as done, clearing the download-required flag and telling
    /// every client.
    /// </summary>
    public class AccessRequests
    {
        /// <summary>
        /// Registers the requests with the server.
        /// </summary>
        public AccessRequests(StandInServer server)
        {
            this.Server = server;
            server.Handle<DownloadMessage>(this.Download);
            server.Handle<DownloadAssignedCardsMessage>(this.DownloadAssignedCards);
        }

        /// <summary>
        /// The server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Clears the panel's flag of that download and sends the changed panel to every client.
        /// </summary>
        private void Download(ClientConnection client, DownloadMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISRTU rtu = this.Server.Project.FindNodeByID(request.RTUID) as ISRTU;
                if (rtu == null)
                {
                    StandInServer.Log(client, "download to node {0} refused: not a panel", request.RTUID);
                    return;
                }

                this.Server.ChangeProject(() =>
                {
                    switch (request.DownloadType)
                    {
                        case DownloadType.AccessEntries:
                            rtu.DownloadAccessEntriesRequired = false;
                            break;
                        case DownloadType.DOWNLOAD_TIMEZONES:
                            rtu.DownloadTimeZonesRequired = false;
                            break;
                        case DownloadType.DOWNLOAD_HOLIDAYS:
                            rtu.DownloadHolidaysRequired = false;
                            break;
                    }
                });
                StandInServer.Log(client, "{0} downloaded to \"{1}\"", request.DownloadType, rtu.Name);
                this.Server.Broadcast(new NodeNoticeMessage
                {
                    Notice = NodeNotice.Changed,
                    Node = rtu,
                    NodeID = rtu.ID,
                    ParentID = rtu.Parent == null ? 0 : rtu.Parent.ID,
                    SessionID = client.SessionID,
                });
            }
        }

        /// <summary>
        /// Clears the access set's download_required (an update of id and that column, which the
        /// clients take as the server's own) and sends the change to every client.
        /// </summary>
        private void DownloadAssignedCards(ClientConnection client, DownloadAssignedCardsMessage request)
        {
            StandInServer.Log(client, "cards of access set {0} downloaded", request.AccessSetID);
            this.Server.Database.Row(client, new DBRowMessage
            {
                Operation = DBRowOperation.Update,
                DatabaseID = this.Server.Project.MainDatabase.ID,
                Schema = "extra",
                Table = "AllAccessSet",
                Columns = new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid), new ColumnInfo("download_required", FieldType.Boolean) },
                Values = new List<object> { request.AccessSetID, false },
            });
        }
    }
}
