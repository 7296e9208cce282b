namespace DriverAssistant.Mobile.LocalDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Interfaces;

    /// <summary>
    /// Async Driver Context Methods
    /// </summary>
    public interface IDriverContext
    {
        /// <summary>
        /// Async methods return the number of rows affected.
        /// </summary>
        Task<int> DeleteAsync(object item);

        Task<T> GetAsync<T>(int pk)
            where T : new();

        /// <summary>
        /// Returns the first row matching the predicate.
        /// </summary>
        Task<T> GetAsync<T>(Expression<Func<T, bool>> predicate)
            where T : new();

        Task<int> InsertAllAsync(IEnumerable items);

        Task<int> InsertAsync(object item);

        /// <summary>
        /// Inserts the row, or replaces the existing row with the same primary key.
        /// </summary>
        Task<int> InsertOrReplaceAsync(object item);

        Task<int> UpdateAllAsync(IEnumerable items);

        Task<int> UpdateAsync(object item);

        /// <summary>
        /// Builds an async query over table T.
        /// </summary>
        IAsyncDataQuery<T> QueryAsync<T>()
            where T : new();

        /// <summary>
        /// Deletes an object
        /// Item must have a valid primary key
        /// </summary>
        /// <returns>Number of rows affected</returns>
        int Delete(object item);

        /// <summary>
        /// Looks up a row by its integer primary key.
        /// </summary>
        T Get<T>(int pk)
                    where T : new();

        T Get<T>(Expression<Func<T, bool>> predicate)
            where T : new();

        int InsertAll(IEnumerable items);

        int Insert(object item);

        /// <summary>
        /// Inserts or replaces by primary key; returns rows affected.
        /// </summary>
        int InsertOrReplace(object item);

        int UpdateAll(IEnumerable items);

        /// <summary>
        /// Updates an object
        /// </summary>
        /// <param name="item">Item to update, one of the database tables</param>
        /// <returns>Number of rows affected</returns>
        int Update(object item);

        /// <summary>
        /// Builds a query over table T; SyncService and TemperatureServerSync read through this.
        /// </summary>
        IDataQuery<T> Query<T>()
            where T : new();

        /// <summary>
        /// Removes stored stop data.
        /// </summary>
        Task PurgeLoadStopsAsync();

        /// <summary>
        /// Removes all local data, including the Driver row that SyncService requires before
        /// syncing.
        /// </summary>
        void PurgeAllData();
    }
}
