// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): what a panel reports of a card read, as far as the database knows the card.
using System;
using System.Collections.Generic;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Looks a read card up among the tokens and records the read in the card history
    /// (history."Activity", event type 1), as the panel's server would.
    /// </summary>
    public static class TokensCardReads
    {
        /// <summary>
        /// A card on record (a token of extra."CardToken" with its holder, else a Brineno tag of
        /// extra."SingleCard") carries its token, holder and record; it is granted unless its
        /// deactivate date has passed. Any other card stays "Not in database". Either way the
        /// read is recorded. Returns the status of the alarm that the read raises (a card not on
        /// record, a deactivated card, a Brineno tag), or null.
        /// </summary>
        public static string Complete(StandInServer server, CardReadMessage read, ISReader reader)
        {
            string alarmStatus = read.StatusText;
            try
            {
                using (var connection = new NpgsqlConnection(server.Settings.ConnectionString))
                {
                    connection.Open();
                    foreach (string sql in new[]
                    {
                        "SELECT p.*, t.* FROM extra.\"CardToken\" t LEFT JOIN extra.\"AllPersonnel\" p ON p.id = t.personnel_id " +
                        "WHERE t.card_number = @card AND t.site_code = @site",
                        "SELECT * FROM extra.\"SingleCard\" WHERE card_number = @card AND site_code = @site",
                    })
                    {
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            command.Parameters.AddWithValue("card", (long)read.CardNumber);
                            command.Parameters.AddWithValue("site", (long)read.SiteCode);
                            using (NpgsqlDataReader row = command.ExecuteReader())
                            {
                                if (row.Read())
                                {
                                    alarmStatus = Found(read, row, sql.Contains("SingleCard"));
                                    break;
                                }
                            }
                        }
                    }

                    using (var command = new NpgsqlCommand(
                        "INSERT INTO history.\"Activity\" (\"time\", event_type_id, point_id, point_name, status, token_id) VALUES (@time, 1, @point, @name, @status, @token)", connection))
                    {
                        command.Parameters.AddWithValue("time", read.Time);
                        command.Parameters.AddWithValue("point", (int)reader.ID);
                        command.Parameters.AddWithValue("name", reader.Name ?? string.Empty);
                        command.Parameters.AddWithValue("status", read.StatusText ?? string.Empty);
                        command.Parameters.AddWithValue("token", read.TokenID == Guid.Empty ? (object)DBNull.Value : read.TokenID);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Card {0} not looked up: {1}", read.CardNumber, e.Message);
            }

            return alarmStatus;
        }

        /// <summary>
        /// Fills the read from the card's record; returns the status of its alarm, or null.
        /// </summary>
        private static string Found(CardReadMessage read, NpgsqlDataReader row, bool brinenoTag)
        {
            var columns = new List<ColumnInfo>();
            var values = new List<object>();
            for (int i = 0; i < row.FieldCount; i++)
            {
                columns.Add(new ColumnInfo(row.GetName(i), DatabaseRequests.MapType(row.GetDataTypeName(i), row.GetFieldType(i))));
                values.Add(row.IsDBNull(i) ? null : row.GetValue(i));
            }

            Func<string, object> value = name => values[columns.FindIndex(c => c.Name == name)];
            read.CardColumns = columns.ToArray();
            read.CardData = values.ToArray();
            read.TokenID = (Guid)value("token_id");
            read.CardholderName = string.Join(" ", new[] { value("name_first") as string, value("name_last") as string }).Trim();
            read.NotInDatabase = false;
            object deactivate = value("deactivate_date");
            if (deactivate != null && (DateTime)deactivate < DateTime.Now)
            {
                read.StatusText = "Card deactivated";
                return read.StatusText;
            }

            read.ReadType = CardReadType.Allowed;
            read.IsValidRead = true;
            read.StatusText = "Access granted";
            return brinenoTag ? "Brineno tag" : null;
        }
    }
}
