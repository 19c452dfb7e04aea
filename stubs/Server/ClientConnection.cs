// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): one connected client.
using System;
using System.Collections.Generic;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// A connected client: its message stream, and its session once logged on.
    /// </summary>
    public class ClientConnection
    {
        /// <summary>
        /// Creates the client record; Messages is set by the server.
        /// </summary>
        public ClientConnection(int number, string address)
        {
            this.Number = number;
            this.Name = "[" + number + "] " + address;
            this.PendingNotices = new List<DBRowNoticeMessage>();
        }

        /// <summary>
        /// The client's number, counted from 1 since the start.
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// The name shown in the console lines.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The message stream over the client's socket.
        /// </summary>
        public MessageStream Messages { get; set; }

        /// <summary>
        /// True after a successful logon.
        /// </summary>
        public bool LoggedOn { get; set; }

        /// <summary>
        /// The session given at logon.
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The logged-on user.
        /// </summary>
        public ISUser User { get; set; }

        /// <summary>
        /// The open database transaction, or null.
        /// </summary>
        public NpgsqlTransaction Transaction { get; set; }

        /// <summary>
        /// The connection of the open transaction, or null.
        /// </summary>
        public NpgsqlConnection TransactionConnection { get; set; }

        /// <summary>
        /// True when a request of the open transaction failed (it was rolled back).
        /// </summary>
        public bool TransactionFailed { get; set; }

        /// <summary>
        /// True between a transaction start and its end.
        /// </summary>
        public bool InTransaction { get; set; }

        /// <summary>
        /// The query ID given at the start of the transaction (carried by its notices, errors and
        /// result), or null.
        /// </summary>
        public string TransactionQueryID { get; set; }

        /// <summary>
        /// The row notices of the open transaction, sent when it commits.
        /// </summary>
        public List<DBRowNoticeMessage> PendingNotices { get; private set; }

        /// <summary>
        /// Sends a message to the client.
        /// </summary>
        public void Send(MessageBase message)
        {
            MessageStream messages = this.Messages;
            if (messages != null)
            {
                messages.SendMessage(message);
            }
        }

        /// <summary>
        /// Rolls back and closes the open database transaction, if any; the client stays in its
        /// transaction (a later end answers it).
        /// </summary>
        public void AbortTransaction()
        {
            NpgsqlTransaction transaction = this.Transaction;
            this.Transaction = null;
            this.PendingNotices.Clear();
            if (transaction != null)
            {
                NpgsqlConnection connection = this.TransactionConnection;
                this.TransactionConnection = null;
                try
                {
                    transaction.Rollback();
                }
                catch (Exception)
                {
                    // Already committed or rolled back, or the connection is gone.
                }

                transaction.Dispose();
                connection.Dispose();
            }
        }

        /// <summary>
        /// Leaves the transaction, rolling back what was not committed.
        /// </summary>
        public void DropTransaction()
        {
            this.AbortTransaction();
            this.InTransaction = false;
            this.TransactionFailed = false;
            this.TransactionQueryID = null;
        }

        /// <summary>
        /// The client's name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
