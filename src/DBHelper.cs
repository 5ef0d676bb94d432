using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

namespace TELDALOR.DB
{
    /// <summary>
    /// Names a database file under Application.persistentDataPath and builds its tables.
    /// </summary>
    public abstract class DBDescriptor
    {
        public string name;

        /// <summary>Called with a closed connection when the file is new.</summary>
        public abstract void CreateDatabase(SqliteConnection connection);
    }

    public static class DBHelper
    {
        /// <summary>
        /// A closed connection to the descriptor's file; a new file is first built by CreateDatabase.
        /// </summary>
        public static SqliteConnection GetConnection(DBDescriptor descriptor)
        {
            string path = Path.Combine(Application.persistentDataPath, descriptor.name);
            bool isNew = !File.Exists(path);
            SqliteConnection connection = new SqliteConnection("URI=file:" + path);
            if (isNew)
            {
                descriptor.CreateDatabase(connection);
            }
            return connection;
        }
    }
}
