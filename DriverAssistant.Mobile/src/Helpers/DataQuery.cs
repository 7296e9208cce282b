/*
 * Wraps a sqlite-net TableQuery so callers can build and run queries through IDataQuery. The
 * composing methods run no SQL. These are Where, OrderBy, ThenBy, their descending forms, Skip and
 * Take. Each returns a new DataQuery around the refined TableQuery and leaves the current one as
 * it was. The executing methods cast the query's connection to SQLiteConnectionWithLock and hold
 * its lock for the whole database call. The connection must be of that type, or the cast throws
 * InvalidCastException.
 */
using DriverAssistant.Mobile.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;

namespace DriverAssistant.Mobile.Helpers
{
    public class DataQuery<T> : IDataQuery<T> where T : new()
    {
        /// <summary>
        /// Query that this wrapper runs; it is never reassigned, so each chained call yields a
        /// separate wrapper.
        /// </summary>
        private readonly TableQuery<T> tableQuery;

        public DataQuery(TableQuery<T> tableQuery)
        {
            this.tableQuery = tableQuery;
        }

        public int Count()
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.Count();
            }
        }

        public T ElementAt(int index)
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.ElementAt(index);
            }
        }

        public T First()
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                // First throws when no row matches, while FirstOrDefault below returns default(T)
                // instead.
                return tableQuery.First();
            }
        }

        public T FirstOrDefault()
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.FirstOrDefault();
            }
        }

        public IDataQuery<T> OrderBy<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQuery<T>(tableQuery.OrderBy<U>(orderExpr));
        }

        public IDataQuery<T> OrderByDescending<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQuery<T>(tableQuery.OrderByDescending<U>(orderExpr));
        }

        public IDataQuery<T> Skip(int n)
        {
            return new DataQuery<T>(tableQuery.Skip(n));
        }

        public IDataQuery<T> Take(int n)
        {
            return new DataQuery<T>(tableQuery.Take(n));
        }

        public IDataQuery<T> ThenBy<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQuery<T>(tableQuery.ThenBy<U>(orderExpr));
        }

        public IDataQuery<T> ThenByDescending<U>(Expression<Func<T, U>> orderExpr)
        {
            return new DataQuery<T>(tableQuery.ThenByDescending<U>(orderExpr));
        }

        public List<T> ToList()
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.ToList();
            }
        }

        public IDataQuery<T> Where(Expression<Func<T, bool>> predExpr)
        {
            return new DataQuery<T>(tableQuery.Where(predExpr));
        }

        /// <summary>
        /// The selector is a compiled Func rather than an expression, so this resolves to
        /// Enumerable.Max over the TableQuery. Matching rows are read and compared in memory while
        /// the lock is held.
        /// </summary>
        public F Max<F>(Func<T, F> selector)
		{
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.Max(selector);
            }
        }

        /// <summary>
        /// Like Max, this runs in memory through Enumerable.Min; for an empty query and a
        /// value-type F it throws InvalidOperationException.
        /// </summary>
        public F Min<F>(Func<T, F> selector)
        {
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                return tableQuery.Min(selector);
            }
        }

		public bool Any(Expression<Func<T, bool>> predExpr)
		{
            using (((SQLiteConnectionWithLock)tableQuery.Connection).Lock())
            {
                // Counts matching rows in SQL and compares the count with zero; the filter goes on
                // a new query, so tableQuery is not changed.
                return tableQuery.Where(predExpr).Count() > 0;
            }
        }
	}
}
