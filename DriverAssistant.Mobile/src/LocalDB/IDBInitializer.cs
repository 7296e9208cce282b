namespace DriverAssistant.Mobile.LocalDB
{
    using DriverAssistant.Mobile.Interfaces;
    using SQLite;

    public interface IDBInitializer
    {
        /// <summary>
        /// Connects to a database
        /// When running one time setup for test purposes, the direct path to the file is expected
        /// otherwise db path will need to be constructed and passed in.
        /// </summary>
        /// <param name="dbConnectionString">Path to db file</param>
        SQLiteAsyncConnection Init(IDBConnectionString dbConnectionString);
    }
}
