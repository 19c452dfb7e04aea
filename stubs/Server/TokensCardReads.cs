// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): what a panel reports of a card read, as far as the database knows the card.
using System;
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
        /// A card on record (CardToken, else SingleCard) is granted and carries its token and
        /// holder; any other card stays "Not in database". Either way the read is recorded.
        /// </summary>
        public static void Complete(StandInServer server, CardReadMessage read, ISReader reader)
        {
            try
            {
                using (var connection = new NpgsqlConnection(server.Settings.ConnectionString))
                {
                    connection.Open();
                    foreach (string sql in new[]
                    {
                        "SELECT t.token_id, concat_ws(' ', p.name_first, p.name_last) FROM extra.\"CardToken\" t " +
                        "LEFT JOIN extra.\"AllPersonnel\" p ON p.id = t.personnel_id WHERE t.card_number = @card AND t.site_code = @site",
                        "SELECT token_id, concat_ws(' ', name_first, name_last) FROM extra.\"SingleCard\" WHERE card_number = @card AND site_code = @site",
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
                                    read.TokenID = row.GetGuid(0);
                                    read.CardholderName = row.IsDBNull(1) ? string.Empty : row.GetString(1);
                                    read.ReadType = CardReadType.Allowed;
                                    read.IsValidRead = true;
                                    read.NotInDatabase = false;
                                    read.StatusText = "Access granted";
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
        }
    }
}
