using System;
using MySql.Data.MySqlClient;

namespace BLSoft
{
    /// <summary>
    /// Writes a module's heartbeat to the agent_status table.
    /// </summary>
    public class AgentStatus
    {
        private readonly string connectionString;

        public string ModuleName { get; set; }

        /// <summary>
        /// No database: HeartBeat does nothing.
        /// </summary>
        public AgentStatus()
        {
        }

        public AgentStatus(string server, int port, string database, string userid, string password)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = server;
            builder.Port = (uint)port;
            builder.Database = database;
            builder.UserID = userid;
            builder.Password = password;
            this.connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Inserts or updates the module's row on a connection of its own. A failure is written to
        /// the error log and goes no further.
        /// </summary>
        public void HeartBeat(bool ok, string message, int interval)
        {
            if (this.connectionString == null) return;

            try
            {
                using (MySqlConnection connection = new MySqlConnection(this.connectionString))
                using (MySqlCommand command = new MySqlCommand("INSERT INTO agent_status (moduleName, ok, message, intervalMinutes, lastBeat) VALUES (@moduleName, @ok, @message, @interval, NOW()) ON DUPLICATE KEY UPDATE ok=@ok, message=@message, intervalMinutes=@interval, lastBeat=NOW()", connection))
                {
                    command.Parameters.AddWithValue("@moduleName", this.ModuleName);
                    command.Parameters.AddWithValue("@ok", ok);
                    command.Parameters.AddWithValue("@message", message);
                    command.Parameters.AddWithValue("@interval", interval);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: Heartbeat failed: {1}", this.ModuleName, ex.Message));
            }
        }
    }
}
