/*
 * Builds stop view models. GetLoadStops filters with an Expression over LoadStopGroup and a plain
 * delegate over LoadStop, so only the group filter can be inspected by a query provider. Pending
 * and rejected stops have their own unfiltered lists.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Models;
    using DriverAssistant.Mobile.ViewModels;

    public interface ICreationLoadStopViewsFactory
    {
        Task<List<LoadStopViewModel>> GetLoadStops(Expression<Func<LoadStopGroup, bool>> loadstopgrppred, Func<LoadStop, bool> loadstoppred);

        Task<List<PendingLoadStopsViewModel>> GetPendingLoadStops();

        Task<List<RejectedLoadStopsViewModel>> GetRejectedStops();
    }
}
