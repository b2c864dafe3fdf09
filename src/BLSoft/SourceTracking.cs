using System;
using MySql.Data.MySqlClient;

namespace BLSoft
{
    /// <summary>
    /// Looks up, or registers, a data source in the sources table over an open connection.
    /// </summary>
    public class SourceTracking
    {
        public enum SourceType
        {
            Web
        }

        private readonly MySqlConnection connection;
        private readonly string tablePrefix;

        public SourceTracking(MySqlConnection connection, string tablePrefix)
        {
            this.connection = connection;
            this.tablePrefix = tablePrefix;
        }

        /// <summary>
        /// Returns the ID of the source with this name, inserting it when there is none.
        /// </summary>
        public int GetSourceId(string name, string provider, SourceType type, string url)
        {
            string table = this.tablePrefix + "sources";
            using (MySqlCommand command = new MySqlCommand("SELECT ID FROM " + table + " WHERE name=@name", this.connection))
            {
                command.Parameters.AddWithValue("@name", name);
                object id = command.ExecuteScalar();
                if (id != null) return Convert.ToInt32(id);

                command.CommandText = "INSERT INTO " + table + " (name, provider, type, url) VALUES (@name, @provider, @type, @url)";
                command.Parameters.AddWithValue("@provider", provider);
                command.Parameters.AddWithValue("@type", type.ToString());
                command.Parameters.AddWithValue("@url", url);
                command.ExecuteNonQuery();
                return (int)command.LastInsertedId;
            }
        }
    }
}
