/*
 * Async counterpart of DataQuery over sqlite-net's AsyncTableQuery. The composing methods run no
 * SQL; each wraps a new, refined AsyncTableQuery in a new DataQueryAsync. The executing methods
 * return the library's task directly and, unlike DataQuery, take no connection lock here.
 */
using DriverAssistant.Mobile.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Helpers
{
    public class DataQueryAsync<T> : IAsyncDataQuery<T> where T : new()
    {
        /// <summary>
        /// Query that every executing method runs; the composing methods build new wrappers instead
        /// of modifying it.
        /// </summary>
        AsyncTableQuery<T> asyncTableQuery;

        public DataQueryAsync(AsyncTableQuery<T> asyncTableQuery)
        {
            this.asyncTableQuery = asyncTableQuery;
        }

        public Task<int> CountAsync()
        {
            return asyncTableQuery.CountAsync();
        }

        public Task<T> ElementAtAsync(int index)
        {
            return asyncTableQuery.ElementAtAsync(index);
        }

        public Task<T> FirstAsync()
        {
            return asyncTableQuery.FirstAsync();
        }

        public Task<T> FirstOrDefaultAsync()
        {
            return asyncTableQuery.FirstOrDefaultAsync();
        }

        public IAsyncDataQuery<T> OrderBy<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQueryAsync<T>(asyncTableQuery.OrderBy<U>(orderExpr));
        }

        public IAsyncDataQuery<T> OrderByDescending<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQueryAsync<T>(asyncTableQuery.OrderByDescending<U>(orderExpr));
        }

        public IAsyncDataQuery<T> Skip(int n)
        {
            return new DataQueryAsync<T>(asyncTableQuery.Skip(n));
        }

        public IAsyncDataQuery<T> Take(int n)
        {
            return new DataQueryAsync<T>(asyncTableQuery.Take(n));
        }

        /// <summary>
        /// ThenBy adds a secondary sort key after an earlier OrderBy, and the order of the calls
        /// sets key priority.
        /// </summary>
        public IAsyncDataQuery<T> ThenBy<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQueryAsync<T>(asyncTableQuery.ThenBy<U>(orderExpr));
        }

        public IAsyncDataQuery<T> ThenByDescending<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQueryAsync<T>(asyncTableQuery.ThenByDescending<U>(orderExpr));
        }

        public Task<List<T>> ToListAsync()
        {
            return asyncTableQuery.ToListAsync();
        }


        public IAsyncDataQuery<T> Where(Expression<Func<T, bool>> predExpr)
        {
            return new DataQueryAsync<T>(asyncTableQuery.Where(predExpr));
        }

        /// <summary>
        /// Counts matching rows in SQL and tests the count against zero, so three matches give true
        /// and none give false. The filter is applied to a new query, leaving asyncTableQuery
        /// unchanged.
        /// </summary>
        public async Task<bool> AnyAsync(Expression<Func<T, bool>> predExpr)
        {
            return await asyncTableQuery.Where(predExpr).CountAsync() > 0;
        }
    }
}
