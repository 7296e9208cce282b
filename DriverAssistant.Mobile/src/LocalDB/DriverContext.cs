/*
 * Wraps one sqlite-net database behind IDriverContext, with paired async and blocking members. The
 * constructor takes the async connection from the initializer and keeps its underlying locked
 * connection, so both families share one connection. The static Tables list drives table creation,
 * dropping and PurgeAllData, so a model missing from it is neither created nor wiped. Queries are
 * handed back unexecuted, wrapped in the app's query types.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using SQLite;

namespace DriverAssistant.Mobile.LocalDB
{
    /// <summary>
    /// The local database. The async members run on the async connection the initializer opens;
    /// the sync members run on the connection underneath it while holding its lock.
    /// </summary>
    public class DriverContext : IDriverContext
    {
        /// <summary>
        /// Creation and dropping walk this list front to back; every persisted model must appear
        /// here.
        /// </summary>
        private static readonly Type[] Tables =
        {
            typeof(Driver), typeof(Company), typeof(DriverMessage), typeof(DriverLocation),
            typeof(LoadStopGroup), typeof(LoadStop), typeof(BaseLoadStopComponent), typeof(Temperature)
        };

        private readonly SQLiteAsyncConnection asyncConnection;
        private readonly SQLiteConnectionWithLock connection;

        public DriverContext(IDBInitializer dbInitializer, IDBConnectionString dbConnectionString)
        {
            this.asyncConnection = dbInitializer.Init(dbConnectionString);
            // Blocking calls take this connection's lock so they do not run at the same time as
            // another holder of that lock.
            this.connection = asyncConnection.GetConnection();
        }

        public static void CreateTables(SQLiteConnection conn)
        {
            // CreateFlags.None maps columns and keys from the model attributes only; an existing
            // table gets any new columns added instead of being recreated.
            conn.CreateTables(CreateFlags.None, Tables);
        }

        public static void DropTables(SQLiteConnection conn)
        {
            foreach (var table in Tables)
            {
                // GetMapping resolves the table from the type, so DropTable works without a
                // generic argument.
                conn.DropTable(conn.GetMapping(table));
            }
        }

        public Task<int> DeleteAsync(object item) => asyncConnection.DeleteAsync(item);

        public Task<T> GetAsync<T>(int pk) where T : new() => asyncConnection.GetAsync<T>(pk);

        public Task<T> GetAsync<T>(Expression<Func<T, bool>> predicate) where T : new() => asyncConnection.GetAsync(predicate);

        public Task<int> InsertAllAsync(IEnumerable items) => asyncConnection.InsertAllAsync(items);

        public Task<int> InsertAsync(object item) => asyncConnection.InsertAsync(item);

        public Task<int> InsertOrReplaceAsync(object item) => asyncConnection.InsertOrReplaceAsync(item);

        public Task<int> UpdateAllAsync(IEnumerable items) => asyncConnection.UpdateAllAsync(items);

        public Task<int> UpdateAsync(object item) => asyncConnection.UpdateAsync(item);

        /// <summary>
        /// Table&lt;T&gt;() builds a lazy query; nothing runs against the database here.
        /// </summary>
        public IAsyncDataQuery<T> QueryAsync<T>() where T : new() => new DataQueryAsync<T>(asyncConnection.Table<T>());

        public int Delete(object item)
        {
            // Disposing the lock handle at the end of the using block releases it even when the
            // call throws.
            using (connection.Lock())
            {
                return connection.Delete(item);
            }
        }

        public T Get<T>(int pk) where T : new()
        {
            using (connection.Lock())
            {
                // sqlite-net's Get throws when no row has this key.
                return connection.Get<T>(pk);
            }
        }

        public T Get<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            using (connection.Lock())
            {
                return connection.Get(predicate);
            }
        }

        public int InsertAll(IEnumerable items)
        {
            using (connection.Lock())
            {
                return connection.InsertAll(items);
            }
        }

        public int Insert(object item)
        {
            using (connection.Lock())
            {
                return connection.Insert(item);
            }
        }

        public int InsertOrReplace(object item)
        {
            using (connection.Lock())
            {
                return connection.InsertOrReplace(item);
            }
        }

        public int UpdateAll(IEnumerable items)
        {
            using (connection.Lock())
            {
                return connection.UpdateAll(items);
            }
        }

        public int Update(object item)
        {
            using (connection.Lock())
            {
                return connection.Update(item);
            }
        }

        public IDataQuery<T> Query<T>() where T : new() => new DataQuery<T>(connection.Table<T>());

        public async Task PurgeLoadStopsAsync()
        {
            // Children go first: components, then stops, then groups, each as a whole-table delete
            // in its own statement.
            await asyncConnection.DeleteAllAsync<BaseLoadStopComponent>();
            await asyncConnection.DeleteAllAsync<LoadStop>();
            await asyncConnection.DeleteAllAsync<LoadStopGroup>();
        }

        public void PurgeAllData()
        {
            using (connection.Lock())
            {
                // Every table is emptied under one lock, so no blocking call can slip in between
                // tables; the schema itself stays.
                foreach (var table in Tables)
                {
                    connection.DeleteAll(connection.GetMapping(table));
                }
            }
        }
    }
}
