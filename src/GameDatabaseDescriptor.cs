using TELDALOR.DB;
using Mono.Data.Sqlite;

/// <summary>
/// Names the local database file and builds its table when the database is created.
/// </summary>
public class GameDatabaseDescriptor : DBDescriptor
{
    public GameDatabaseDescriptor()
    {
        name = "demo.db3";
    }

    /// <summary>
    /// Crete Database 
    /// <param> connection - connection to the database in which the event table is created</param>
    /// <returns>NIL</returns>
    /// </summary>
    public override void CreateDatabase(SqliteConnection connection)
    {

        // eventype must not be null; id is assigned by SQLite on insert.
        string eventscriptdata = "CREATE TABLE my_users(id INTEGER PRIMARY KEY AUTOINCREMENT,applicationid text,androidid text,eventype text NOT NULL,eventvalues text,advertisementid text,time text);";
        // Opens and closes the connection itself, so the connection passed in should be closed.
        connection.Open();
        using (SqliteCommand c = connection.CreateCommand())
        {
            c.CommandText = eventscriptdata;
            c.ExecuteNonQuery();
        }

        connection.Close();
    }
}
