namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    /// <summary>
    /// Database LINQ Query Contract
    /// </summary>
    /// <typeparam name="T">Table model type</typeparam>
    public interface IDataQuery<T>
        where T : new()
    {
        /// <summary>
        /// Number of rows returned from a query
        /// </summary>
        /// <returns>The number of rows</returns>
        int Count();

        T ElementAt(int index);

        T First();

        /// <summary>
        /// Returns default(T) when no row matches.
        /// </summary>
        T FirstOrDefault();

        /// <summary>
        /// Ordering and paging calls return a new query for chaining; rows are read only by ToList,
        /// First, Count and similar calls.
        /// </summary>
        IDataQuery<T> OrderBy<U>(Expression<Func<T, U>> orderExpr);

        IDataQuery<T> OrderByDescending<U>(Expression<Func<T, U>> orderExpr);

        IDataQuery<T> Skip(int n);

        IDataQuery<T> Take(int n);

        IDataQuery<T> ThenBy<U>(Expression<Func<T, U>> orderExpr);

        IDataQuery<T> ThenByDescending<U>(Expression<Func<T, U>> orderExpr);

        List<T> ToList();

        IDataQuery<T> Where(Expression<Func<T, bool>> predExpr);

        /// <summary>
        /// Max and Min take a delegate rather than an expression.
        /// </summary>
        F Max<F>(Func<T, F> selector);

        F Min<F>(Func<T, F> selector);

        bool Any(Expression<Func<T, bool>> predExpr);
    }
}
