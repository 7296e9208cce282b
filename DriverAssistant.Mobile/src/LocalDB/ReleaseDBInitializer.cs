/*
 * Opens the app's SQLite database as an async connection and creates its tables before returning
 * the connection.
 */
using SQLiteConnection = SQLite.SQLiteConnection;
using DriverAssistant.Mobile.Interfaces;
using SQLite;

namespace DriverAssistant.Mobile.LocalDB
{
    public class ReleaseDBInitializer : IDBInitializer
    {
        public SQLiteAsyncConnection Init(IDBConnectionString dbConnectionString)
        {
            var asyncConnection = new SQLiteAsyncConnection(dbConnectionString.ConnectionString, dbConnectionString.Flags, true);
            var conn = asyncConnection.GetConnection();

            // Holding the connection's lock keeps other queued async operations off it while the
            // tables are being created.
            using (conn.Lock())
            {
                DriverContext.CreateTables(conn);
            }

            return asyncConnection;
        }
    }
}
