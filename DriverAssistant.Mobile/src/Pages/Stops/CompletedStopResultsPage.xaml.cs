/*
 * Builds a read-only results page for one completed load stop, showing each stored component for
 * that stop in either a pre-load or a during-load section. The constructor sets up the view model
 * and the map header. The first OnAppearing queries the local database once per component type, in
 * a fixed order. For each stored entity it resolves a matching completed view, initializes it with
 * the entity's id and appends it to the section for its stage, then sets the view model's section
 * flags. Later appearances only re-run OnAppearingAsync on the views already added.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedStopResultsPage : ContentPage
    {
        readonly CompletedStopsResultsViewModel completedViewModel;
        readonly IDriverContext driverContext;
        readonly IContainer componentContainer;
        readonly int loadStopid;
        /// <summary>
        /// Set on the first appearance and never cleared in this class, so the full build runs once
        /// per page instance and every later appearance takes the refresh path.
        /// </summary>
        bool OnAppearingRunning;

        public CompletedStopResultsPage(INavigateService navigateService, IDriverContext driverContext, IMapDirectionsService mapDirectionsService, IContainer componentContainer, int loadStopid)
        {
            InitializeComponent();
            this.componentContainer = componentContainer;
            this.driverContext = driverContext;
            this.loadStopid = loadStopid;
            // Kept in a field as well as set as the binding context, so OnAppearing can set the
            // section flags after the build.
            this.BindingContext = completedViewModel = new CompletedStopsResultsViewModel(navigateService, driverContext);
            TopHeader.Children.Add(new MapInfoControl(driverContext, navigateService, mapDirectionsService, loadStopid));
        }

        /// <summary>
        /// Being async void, this returns to the caller at its first await; the rest of the build
        /// or refresh then continues in the background.
        /// </summary>
        protected async override void OnAppearing()
        {
            if (!OnAppearingRunning)
            {
                // Set before the first await, so an appearance that arrives while the build is
                // still awaiting takes the refresh path instead of adding duplicate views.
                OnAppearingRunning = true;

                // Each call appends to the sections, so this call order is the on-screen order
                // within a section, e.g. acknowledgements above appointments.
                await AddComponentsToPage<Pages.CompletedComponents.AcknowledgementComponentsContainerCompleted>(ComponentType.Acknowledgement);
                await AddComponentsToPage<Pages.CompletedComponents.AppointmentComponentsContainerCompleted>(ComponentType.Appointment);
                await AddComponentsToPage<Pages.CompletedComponents.BarCodeComponentsContainerCompleted>(ComponentType.Barcode);
                await AddComponentsToPage<Pages.CompletedComponents.CapacityComponentsContainerCompleted>(ComponentType.Capacity);
                await AddComponentsToPage<Pages.CompletedComponents.CheckListComponentsContainerCompleted>(ComponentType.Checklist);
                await AddComponentsToPage<Pages.CompletedComponents.CommentComponentsContainerCompleted>(ComponentType.Comment);
                await AddComponentsToPage<Pages.CompletedComponents.ConfirmationComponentsContainerCompleted>(ComponentType.Confirmation);
                await AddComponentsToPage<Pages.CompletedComponents.ImageCaptureComponentsContainerCompleted>(ComponentType.ImageCapture);
                await AddComponentsToPage<Pages.CompletedComponents.ShipmentStatusComponentsContainerCompleted>(ComponentType.ShipmentStatus);
                await AddComponentsToPage<Pages.CompletedComponents.SignatureCaptureComponentsContainerCompleted>(ComponentType.SignatureCapture);
                await AddComponentsToPage<Pages.CompletedComponents.TextFieldComponentsContainerCompleted>(ComponentType.TextField);
                await AddComponentsToPage<Pages.CompletedComponents.CommodityContainerCompleted>(ComponentType.Commodity);
                await AddComponentsToPage<Pages.CompletedComponents.AccessorialComponentsContainerCompleted>(ComponentType.Accessorial);

                // Read only after every type has been added; a section that received no views gets
                // false.
                this.completedViewModel.ShowPreStuffCompleted = this.PreSeperatorContainerComponentsCompleted.Children.Any();
                this.completedViewModel.ShowDuringStuffCompleted = this.DuringSeperatorContainerComponentsCompleted.Children.Any();

                this.UpdateChildrenLayout();
            }
            else
            {
                // Refresh walks a copy of the children already added, since the first build may
                // still be adding to them; stored components created after the first build are
                // never picked up here.
                foreach (var item in PreSeperatorContainerComponentsCompleted.Children.ToList())
                {
                    // The cast holds for views added by AddComponentsToPage, whose generic
                    // constraint requires IInitializeAsync.
                    await ((IInitializeAsync)item).OnAppearingAsync();
                }

                foreach (var item in DuringSeperatorContainerComponentsCompleted.Children.ToList())
                {
                    await ((IInitializeAsync)item).OnAppearingAsync();
                }
            }

            // Reached only after the build or refresh loops finish, not when the caller regains
            // control.
            base.OnAppearing();
        }

        /// <summary>
        /// Loads every stored component of one type for this stop, then resolves, initializes and
        /// places a view of type T for each. An exception from one entity is caught and the loop
        /// moves on, so one bad component does not stop the rest; an exception from the query
        /// itself still reaches OnAppearing.
        /// </summary>
        async Task AddComponentsToPage<T>(ComponentType componentType) where T : ContentView, IInitializeAsync
        {
            var componentEntities = await this.driverContext.QueryAsync<BaseLoadStopComponent>().Where(e => e.LoadStopId == loadStopid && e.ComponentType == componentType).ToListAsync();

            foreach (var componentEntity in componentEntities)
            {
                try
                {
                    var componentView = this.componentContainer.Resolve<T>();

                    // Initialized before it is added, so the view already shows its data when it
                    // enters the section.
                    await componentView.InitializeAsync(componentEntity.LoadStopComponentId);

                    // An entity whose stage is neither PreLoad nor DuringLoad is initialized but
                    // never added to the page.
                    if (componentEntity.ComponentStageType.Equals(ComponentStageType.PreLoad))
                    {
                        PreSeperatorContainerComponentsCompleted.Children.Add(componentView);
                    }
                    else if (componentEntity.ComponentStageType.Equals(ComponentStageType.DuringLoad))
                    {
                        DuringSeperatorContainerComponentsCompleted.Children.Add(componentView);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
