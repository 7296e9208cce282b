/*
 * Supplies the SQLite connection string and open flags used when connecting.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using SQLite;

    public interface IDBConnectionString
    {
        string ConnectionString { get; }

        SQLiteOpenFlags Flags { get; }
    }
}
