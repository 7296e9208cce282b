namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Database LINQ Query Contract
    /// </summary>
    /// <typeparam name="T">Table model type</typeparam>
    public interface IAsyncDataQuery<T>
        where T : new()
    {
        /// <summary>
        /// Number of rows returned from a query
        /// </summary>
        /// <returns>A task containing the number of rows</returns>
        Task<int> CountAsync();

        /// <summary>
        /// Returns the element at a zero-based position.
        /// </summary>
        Task<T> ElementAtAsync(int index);

        Task<T> FirstAsync();

        /// <summary>
        /// Completes with default(T) when no row matches.
        /// </summary>
        Task<T> FirstOrDefaultAsync();

        /// <summary>
        /// Ordering and paging calls return a new query for chaining; rows are fetched only by the
        /// Task-returning calls.
        /// </summary>
        IAsyncDataQuery<T> OrderBy<U>(Expression<Func<T, U>> orderExpr);

        IAsyncDataQuery<T> OrderByDescending<U>(Expression<Func<T, U>> orderExpr);

        IAsyncDataQuery<T> Skip(int n);

        IAsyncDataQuery<T> Take(int n);

        IAsyncDataQuery<T> ThenBy<U>(Expression<Func<T, U>> orderExpr);

        IAsyncDataQuery<T> ThenByDescending<U>(Expression<Func<T, U>> orderExpr);

        Task<List<T>> ToListAsync();

        IAsyncDataQuery<T> Where(Expression<Func<T, bool>> predExpr);

        /// <summary>
        /// Returns true when at least one row matches the predicate.
        /// </summary>
        Task<bool> AnyAsync(Expression<Func<T, bool>> predExpr);
    }
}
