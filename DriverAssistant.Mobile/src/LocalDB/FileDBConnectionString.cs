using System;
using System.IO;
using DriverAssistant.Mobile.Interfaces;
using SQLite;

namespace DriverAssistant.Mobile.LocalDB
{
    /// <summary>
    /// DriverAssistant.db3 in the app's own data folder, the Personal folder (the app's files
    /// folder on Android, $HOME/Documents on .NET for Linux; the folder is made if missing). It is
    /// opened read-write, created if missing, fully serialised, as the UI and the background jobs
    /// share one connection.
    /// </summary>
    public class FileDBConnectionString : IDBConnectionString
    {
        public string ConnectionString { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "DriverAssistant.db3");

        public SQLiteOpenFlags Flags { get; } = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex;
    }
}
