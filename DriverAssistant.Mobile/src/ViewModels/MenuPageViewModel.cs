/*
 * Builds the driver app's side-menu entries and turns a tapped entry into navigation. The
 * constructor fills MasterPageItems with a fixed list, and each entry ties an icon and a title to
 * a MenuPageNavs value. Refresh reads load-stop groups and stops from the local driver context and
 * writes badge counts onto the entries it finds by that value. OnItemSelected switches on the same
 * value to either swap the detail page through the navigation service or open a web address in the
 * system browser. Counts are a snapshot taken at each Refresh call, so they stay fixed until it is
 * called again.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Info;
using DriverAssistant.Mobile.Pages.Messages;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.UserControls;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
  public class MenuPageViewModel
  {
    /// <summary>
    /// The order of the Add calls in the constructor sets the menu order. Refresh and
    /// OnItemSelected find entries by MenuPageNav rather than by position, so reordering does not
    /// affect them.
    /// </summary>
    public ObservableCollection<MasterPageItem> MasterPageItems { get; set; } = new ObservableCollection<MasterPageItem>();

    private readonly INavigateService navigateService;

    private readonly IDriverContext driverContext;

    private readonly IAppSettings appSettings;

    /// <summary>
    /// The services are only stored here. driverContext is used only by Refresh, and appSettings
    /// only by the Portal case in OnItemSelected.
    /// </summary>
    public MenuPageViewModel(INavigateService navigateService, IDriverContext driverContext, IAppSettings appSettings)
    {
      this.appSettings = appSettings;
      this.navigateService = navigateService;
      this.driverContext = driverContext;

      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAMapMarker,
        MenuPageNav = MenuPageNavs.PendingStops,
        Title = "Pending Stops"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAMap,
        MenuPageNav = MenuPageNavs.ActiveStops,
        Title = "Active Stops"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAMapSigns,
        MenuPageNav = MenuPageNavs.CompletedStops,
        Title = "Completed Stops"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FATimesCircle,
        MenuPageNav = MenuPageNavs.RejectedStop,
        Title = "Rejected Stops"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAUserCircle,
        MenuPageNav = MenuPageNavs.Profile,
        Title = "Profile"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FACogs,
        MenuPageNav = MenuPageNavs.Settings,
        Title = "Settings"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FABalanceScale,
        MenuPageNav = MenuPageNavs.Terms,
        Title = "Terms"
      });
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAUserSecret,
        MenuPageNav = MenuPageNavs.Privacy,
        Title = "Privacy"
      });

      // This entry has no fixed target; its address is read from appSettings when it is selected.
      MasterPageItems.Add(new MasterPageItem
      {
        IconSource = Icon.FAGlobe,
        MenuPageNav = MenuPageNavs.Portal,
        Title = "Web Portal"
      });
    }

    public void Refresh()
    {
      // Groups are materialised once, so the Pending, Active, Completed and Rejected filters all
      // run in memory on the same snapshot. Stops are queried separately for the Active and
      // Completed counts.
      var loadstopgrps = driverContext.Query<LoadStopGroup>().ToList();

      MasterPageItem masterPageItem;

      masterPageItem = MasterPageItems.FirstOrDefault(a => a.MenuPageNav == MenuPageNavs.PendingStops);
      // Pending counts groups, not stops: three pending groups of four stops each show 3.
      if (masterPageItem != null)
        masterPageItem.Count = loadstopgrps.Where(e => e.LoadStopGroupStatus == DriverAssistant.Contracts.Shared.LoadStopStatus.Pending).Count();

      masterPageItem = MasterPageItems.FirstOrDefault(a => a.MenuPageNav == MenuPageNavs.ActiveStops);
      if (masterPageItem != null)
      {
        // Active counts individual stops: those in Active groups whose CompletedDateTime is still
        // null. An active group of 5 stops with 2 finished shows 3.
        var loadstopgrpids = loadstopgrps.Where(e => e.LoadStopGroupStatus == DriverAssistant.Contracts.Shared.LoadStopStatus.Active).ToList().Select(a => a.LoadStopGroupId).ToList();
        masterPageItem.Count = driverContext.Query<LoadStop>().Where(e => loadstopgrpids.Contains(e.LoadStopGroupId) && e.CompletedDateTime == null).Count();
      }

      masterPageItem = MasterPageItems.FirstOrDefault(a => a.MenuPageNav == MenuPageNavs.CompletedStops);
      if (masterPageItem != null)
      {
        // Completed also takes stops from Active groups, so the same group of 5 with 2 finished
        // adds 2 here. The null versus non-null test on CompletedDateTime places each stop in at
        // most one of the two counts.
        var loadstopgrpids = loadstopgrps.Where(e => e.LoadStopGroupStatus == DriverAssistant.Contracts.Shared.LoadStopStatus.Completed || e.LoadStopGroupStatus == DriverAssistant.Contracts.Shared.LoadStopStatus.Active).ToList().Select(a => a.LoadStopGroupId).ToList();
        masterPageItem.Count = driverContext.Query<LoadStop>().Where(e => loadstopgrpids.Contains(e.LoadStopGroupId) && e.CompletedDateTime != null).Count();
      }

      masterPageItem = MasterPageItems.FirstOrDefault(a => a.MenuPageNav == MenuPageNavs.RejectedStop);
      // Rejected is a catch-all: any group status other than Pending, Active or Completed counts
      // here. Like the Pending count, it counts groups, not individual stops.
      if (masterPageItem != null)
        masterPageItem.Count = loadstopgrps.Where(e => e.LoadStopGroupStatus != DriverAssistant.Contracts.Shared.LoadStopStatus.Pending
                                                          && e.LoadStopGroupStatus != DriverAssistant.Contracts.Shared.LoadStopStatus.Active
                                                          && e.LoadStopGroupStatus != DriverAssistant.Contracts.Shared.LoadStopStatus.Completed).Count();
    }

    /// <summary>
    /// item must not be null, since its MenuPageNav is read directly. A value that matches no case
    /// does nothing.
    /// </summary>
    public void OnItemSelected(MasterPageItem item)
    {
      switch (item.MenuPageNav)
      {
        case MenuPageNavs.Profile:
          navigateService.SetDetailPage<ProfilePage>();
          break;

        case MenuPageNavs.ActiveStops:
          navigateService.SetDetailPage<ActiveStopsPage>();
          break;

        case MenuPageNavs.RejectedStop:
          navigateService.SetDetailPage<RejectedStopsPage>();
          break;

        case MenuPageNavs.PendingStops:
          navigateService.SetDetailPage<PendingStopsGroupListPage>();
          break;

        case MenuPageNavs.CompletedStops:
          navigateService.SetDetailPage<CompletedStopsPage>();
          break;

        case MenuPageNavs.Messages:
          navigateService.SetDetailPage<DriverMessagesPage>();
          break;

        case MenuPageNavs.Settings:
          navigateService.SetDetailPage<SettingsPage>();
          break;

        // Privacy and Terms open fixed web pages through the Xamarin.Essentials Launcher and leave
        // the current detail page in place.
        case MenuPageNavs.Privacy:
          Launcher.OpenAsync(new System.Uri("https://company.example/privacy-policy-2/"));
          break;

        case MenuPageNavs.Terms:
          Launcher.OpenAsync(new System.Uri("https://company.example/terms-and-conditions/"));
          break;

        case MenuPageNavs.Portal:
          // The configured portal address is passed as it stands to the system launcher.
          Launcher.OpenAsync(appSettings.MobilePortalUrl);
          break;
      }
    }
  }
}
