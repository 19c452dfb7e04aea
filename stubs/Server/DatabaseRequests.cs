// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): runs the clients' database requests on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Text;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Runs the database requests: table reads and given SQL answered to the sender, row
    /// changes told to every client. Each request runs on its client's reading thread.
    /// </summary>
    public class DatabaseRequests
    {
        /// <summary>
        /// Creates the runner.
        /// </summary>
        public DatabaseRequests(StandInServer server, string connectionString)
        {
            this.Server = server;
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// The server, for the notices.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// The PostgreSQL connection string.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// The field type of a PostgreSQL data type name (or, failing that, of the .NET type that
        /// Npgsql gives for it).
        /// </summary>
        public static FieldType MapType(string typeName, Type clrType)
        {
            switch ((typeName ?? string.Empty).ToLowerInvariant())
            {
                case "uuid":
                    return FieldType.Guid;
                case "boolean":
                case "bool":
                    return FieldType.Boolean;
                case "smallint":
                case "int2":
                    return FieldType.Int16;
                case "integer":
                case "int4":
                    return FieldType.Int32;
                case "bigint":
                case "int8":
                    return FieldType.Int64;
                case "real":
                case "double precision":
                case "numeric":
                case "float4":
                case "float8":
                    return FieldType.Float;
                case "timestamp without time zone":
                case "timestamp with time zone":
                case "timestamp":
                case "timestamptz":
                case "date":
                    return FieldType.DateTime;
                case "time without time zone":
                case "time with time zone":
                case "time":
                    return FieldType.Time;
                case "interval":
                    return FieldType.Duration;
                case "json":
                case "jsonb":
                case "bytea":
                    return FieldType.Json;
            }

            if (clrType == typeof(Guid))
            {
                return FieldType.Guid;
            }

            if (clrType == typeof(bool))
            {
                return FieldType.Boolean;
            }

            if (clrType == typeof(short))
            {
                return FieldType.Int16;
            }

            if (clrType == typeof(int))
            {
                return FieldType.Int32;
            }

            if (clrType == typeof(long))
            {
                return FieldType.Int64;
            }

            if (clrType == typeof(float) || clrType == typeof(double) || clrType == typeof(decimal))
            {
                return FieldType.Float;
            }

            if (clrType == typeof(DateTime))
            {
                return FieldType.DateTime;
            }

            if (clrType == typeof(TimeSpan))
            {
                return FieldType.Duration;
            }

            return FieldType.String;
        }

        /// <summary>
        /// SELECT Columns FROM "Schema"."Table" (just "Table" without a schema) WHERE each where column equals its value, with
        /// OFFSET and LIMIT; the rows go to the sender.
        /// </summary>
        public void Load(ClientConnection client, DBLoadRequestMessage request)
        {
            var sql = new StringBuilder("SELECT ");
            if (request.Columns == null || request.Columns.Count == 0)
            {
                sql.Append("*");
            }
            else
            {
                for (int i = 0; i < request.Columns.Count; i++)
                {
                    sql.Append(i == 0 ? string.Empty : ", ").Append(request.Columns[i] == "*" ? "*" : Quote(request.Columns[i]));
                }
            }

            sql.Append(" FROM ").Append(TableName(request.Schema, request.Table));
            var parameters = new List<object>();
            if (request.WhereColumns != null)
            {
                sql.Append(Where(request.WhereColumns, request.WhereValues, parameters));
            }

            if (request.Offset > 0)
            {
                sql.Append(" OFFSET ").Append(request.Offset);
            }

            if (request.Count != 0 && request.Count != uint.MaxValue)
            {
                sql.Append(" LIMIT ").Append(request.Count);
            }

            StandInServer.Log(client, "{0}: {1}", request.QueryID, sql);
            this.Read(client, request.QueryID, request.Table, request.Schema, sql.ToString(), parameters, 0, uint.MaxValue);
        }

        /// <summary>
        /// Runs the given SQL as written, with its parameters; the rows (from Offset, at most
        /// Count) go to the sender.
        /// </summary>
        public void Query(ClientConnection client, DBSQLQueryMessage request)
        {
            var parameters = new List<object>();
            if (request.ParameterColumns != null)
            {
                for (int i = 0; i < request.ParameterColumns.Count; i++)
                {
                    parameters.Add(new NpgsqlParameter(
                        request.ParameterColumns[i].Name.TrimStart('@', ':'),
                        ToParameter(request.ParameterColumns[i], request.ParameterValues != null && i < request.ParameterValues.Count ? request.ParameterValues[i] : null)));
                }
            }

            StandInServer.Log(client, "{0}: {1}", request.QueryID, request.Sql);
            this.Read(client, request.QueryID, string.Empty, null, request.Sql, parameters, request.Offset, request.Count == 0 ? uint.MaxValue : request.Count);
        }

        /// <summary>
        /// Adds, updates or deletes a row; on success every client is told (inside a transaction,
        /// when it commits), on failure the sender gets the error.
        /// </summary>
        public void Row(ClientConnection client, DBRowMessage request)
        {
            if (client.InTransaction && client.TransactionFailed)
            {
                StandInServer.Log(client, "{0} {1} skipped: the transaction failed", request.Operation, request.Table);
                return;
            }

            var parameters = new List<object>();
            string sql;
            try
            {
                sql = RowSql(request, parameters);
            }
            catch (ArgumentException e)
            {
                client.Send(new DBErrorMessage { QueryID = client.InTransaction ? client.TransactionQueryID : null, Error = e.Message });
                return;
            }

            StandInServer.Log(client, "{0}", sql);
            try
            {
                if (client.InTransaction)
                {
                    if (client.Transaction == null)
                    {
                        client.TransactionConnection = new NpgsqlConnection(this.ConnectionString);
                        client.TransactionConnection.Open();
                        client.Transaction = client.TransactionConnection.BeginTransaction();
                    }

                    using (var command = new NpgsqlCommand(sql, client.TransactionConnection, client.Transaction))
                    {
                        AddParameters(command, parameters);
                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (var connection = new NpgsqlConnection(this.ConnectionString))
                    {
                        connection.Open();
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            AddParameters(command, parameters);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                StandInServer.Log(client, "failed: {0}", e.Message);
                if (client.InTransaction)
                {
                    client.AbortTransaction();
                    client.TransactionFailed = true;
                }

                client.Send(new DBErrorMessage { QueryID = client.InTransaction ? client.TransactionQueryID : null, Error = e.Message });
                return;
            }

            var notice = new DBRowNoticeMessage
            {
                Operation = request.Operation,
                SessionID = client.SessionID,
                QueryID = client.InTransaction ? client.TransactionQueryID : null,
                Transaction = client.InTransaction,
                Schema = request.Schema,
                Table = request.Table,
                Columns = request.Columns,
                Values = request.Values,
            };
            if (client.InTransaction)
            {
                client.PendingNotices.Add(notice);
            }
            else
            {
                this.Server.Broadcast(notice);
            }
        }

        /// <summary>
        /// Starts a transaction for the client's later row requests, or commits it and answers
        /// DBTransactionResultMessage.
        /// </summary>
        public void Transaction(ClientConnection client, DBTransactionMessage request)
        {
            if (request.Start)
            {
                client.DropTransaction();
                client.InTransaction = true;
                client.TransactionQueryID = request.QueryID;
                return;
            }

            if (client.Transaction != null && !client.TransactionFailed)
            {
                try
                {
                    client.Transaction.Commit();
                    foreach (DBRowNoticeMessage notice in client.PendingNotices)
                    {
                        this.Server.Broadcast(notice);
                    }
                }
                catch (Exception e)
                {
                    StandInServer.Log(client, "commit failed: {0}", e.Message);
                    client.Send(new DBErrorMessage { QueryID = client.TransactionQueryID, Error = e.Message });
                }
            }

            string queryID = client.TransactionQueryID;
            client.DropTransaction();
            client.Send(new DBTransactionResultMessage { QueryID = queryID });
        }

        /// <summary>
        /// Double-quotes an identifier.
        /// </summary>
        private static string Quote(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// "schema"."table"; without a schema just "table", which the database's search_path
        /// finds (public first, then extra and history: see db/schema.sql).
        /// </summary>
        private static string TableName(string schema, string table)
        {
            return (string.IsNullOrEmpty(schema) ? string.Empty : Quote(schema) + ".") + Quote(table);
        }

        /// <summary>
        /// " WHERE c1 = @p0 AND ..." (IS NULL for a null value), adding the values to parameters;
        /// empty without columns.
        /// </summary>
        private static string Where(IList<ColumnInfo> columns, IList<object> values, List<object> parameters)
        {
            var sql = new StringBuilder();
            for (int i = 0; i < columns.Count; i++)
            {
                object value = values != null && i < values.Count ? values[i] : null;
                sql.Append(i == 0 ? " WHERE " : " AND ").Append(Quote(columns[i].Name));
                if (value == null || value is DBNull)
                {
                    sql.Append(" IS NULL");
                }
                else
                {
                    sql.Append(" = @p").Append(parameters.Count);
                    parameters.Add(ToParameter(columns[i], value));
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// The INSERT, UPDATE or DELETE of a row request, its values added to parameters. The
        /// key columns of an update are those marked IsPrimaryKey, or else the first column.
        /// </summary>
        private static string RowSql(DBRowMessage request, List<object> parameters)
        {
            List<ColumnInfo> columns = request.Columns ?? new List<ColumnInfo>();
            List<object> values = request.Values ?? new List<object>();
            if (columns.Count == 0 || columns.Count != values.Count)
            {
                throw new ArgumentException("A row request needs as many values as columns.");
            }

            string table = TableName(request.Schema, request.Table);
            var sql = new StringBuilder();
            switch (request.Operation)
            {
                case DBRowOperation.Add:
                    sql.Append("INSERT INTO ").Append(table).Append(" (");
                    for (int i = 0; i < columns.Count; i++)
                    {
                        sql.Append(i == 0 ? string.Empty : ", ").Append(Quote(columns[i].Name));
                    }

                    sql.Append(") VALUES (");
                    for (int i = 0; i < columns.Count; i++)
                    {
                        sql.Append(i == 0 ? string.Empty : ", ").Append("@p").Append(parameters.Count);
                        parameters.Add(ToParameter(columns[i], values[i]));
                    }

                    return sql.Append(")").ToString();

                case DBRowOperation.Update:
                    bool anyKey = columns.Exists(c => c.IsPrimaryKey);
                    var keyColumns = new List<ColumnInfo>();
                    var keyValues = new List<object>();
                    sql.Append("UPDATE ").Append(table).Append(" SET ");
                    bool first = true;
                    for (int i = 0; i < columns.Count; i++)
                    {
                        if (anyKey ? columns[i].IsPrimaryKey : i == 0)
                        {
                            keyColumns.Add(columns[i]);
                            keyValues.Add(values[i]);
                            continue;
                        }

                        sql.Append(first ? string.Empty : ", ").Append(Quote(columns[i].Name)).Append(" = @p").Append(parameters.Count);
                        parameters.Add(ToParameter(columns[i], values[i]));
                        first = false;
                    }

                    if (first)
                    {
                        throw new ArgumentException("An update needs a column besides the key.");
                    }

                    return sql.Append(Where(keyColumns, keyValues, parameters)).ToString();

                default:
                    return "DELETE FROM " + table + Where(columns, values, parameters);
            }
        }

        /// <summary>
        /// A value as Npgsql takes it: null as DBNull, unsigned numbers widened, a Guid column's
        /// text as a Guid.
        /// </summary>
        private static object ToParameter(ColumnInfo column, object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            if (value is uint)
            {
                return (long)(uint)value;
            }

            if (value is ushort)
            {
                return (int)(ushort)value;
            }

            if (value is byte)
            {
                return (short)(byte)value;
            }

            if (value is sbyte)
            {
                return (short)(sbyte)value;
            }

            if (value is ulong)
            {
                return (decimal)(ulong)value;
            }

            Guid guid;
            if (column.FieldType == FieldType.Guid && value is string && Guid.TryParse((string)value, out guid))
            {
                return guid;
            }

            return value;
        }

        /// <summary>
        /// Adds the values as @p0, @p1, ... (or the given named parameters).
        /// </summary>
        private static void AddParameters(NpgsqlCommand command, List<object> parameters)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                NpgsqlParameter named = parameters[i] as NpgsqlParameter;
                command.Parameters.Add(named ?? new NpgsqlParameter("p" + i, parameters[i]));
            }
        }

        /// <summary>
        /// Runs a query and sends its rows (skipping offset, at most count) as a
        /// DBTableDataMessage, or its failure as a DBErrorMessage.
        /// </summary>
        private void Read(ClientConnection client, string queryID, string table, string schema, string sql, List<object> parameters, uint offset, uint count)
        {
            var reply = new DBTableDataMessage { QueryID = queryID, Table = table, Columns = new List<ColumnInfo>(), Rows = new List<List<object>>() };
            try
            {
                using (var connection = new NpgsqlConnection(this.ConnectionString))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand(sql, connection))
                    {
                        AddParameters(command, parameters);
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            ISDBTable tableNode = this.FindTable(schema, table);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                ISDBField field = tableNode == null ? null : tableNode.GetField(reader.GetName(i));
                                reply.Columns.Add(new ColumnInfo(
                                    reader.GetName(i),
                                    MapType(reader.GetDataTypeName(i), reader.GetFieldType(i)),
                                    0,
                                    true,
                                    field != null && field.IsPrimaryKey,
                                    UpdateFlags.None));
                            }

                            for (uint n = 0; reader.Read() && (uint)reply.Rows.Count < count; n++)
                            {
                                if (n < offset)
                                {
                                    continue;
                                }

                                var row = new List<object>();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    // A database NULL travels as null, which the client's casts to
                                    // reference types (photos, texts) take.
                                    object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                                    row.Add(value == null || value.GetType().IsSerializable ? value : value.ToString());
                                }

                                reply.Rows.Add(row);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                StandInServer.Log(client, "{0} failed: {1}", queryID, e.Message);
                client.Send(new DBErrorMessage { QueryID = queryID, Error = e.Message });
                return;
            }

            client.Send(reply);
        }

        /// <summary>
        /// The main database node's table of that schema and name, or null.
        /// </summary>
        private ISDBTable FindTable(string schema, string table)
        {
            ISDatabase database = this.Server.Project.MainDatabase;
            if (string.IsNullOrEmpty(table) || database == null)
            {
                return null;
            }

            lock (this.Server.SyncRoot)
            {
                // The schema folders are in search_path order: public, extra, history.
                foreach (ISObject folder in database)
                {
                    foreach (ISObject child in folder)
                    {
                        ISDBTable node = child as ISDBTable;
                        if (node != null && (string.IsNullOrEmpty(schema) || node.Schema == schema) && node.Table == table)
                        {
                            return node;
                        }
                    }
                }
            }

            return null;
        }
    }
}
