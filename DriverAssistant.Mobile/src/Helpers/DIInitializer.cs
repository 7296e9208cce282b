/*
 * Sets up dependency injection for the mobile app. A single Autofac ContainerBuilder collects
 * every registration, and an optional platform callback adds its own. The built Autofac container
 * is then wrapped in the app's Container type and returned as the app's IContainer interface,
 * which the alias above selects instead of Autofac's own IContainer. Services, sync workers and
 * helpers are registered against interfaces as singletons, while pages, view models and component
 * containers are registered as their own types with no lifetime. Init must run before anything is
 * resolved, and the builder is built exactly once.
 */
using Autofac;
using System;
using Xamarin.Forms;
using Autofac.Builder;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Services;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.ViewModels;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.Pages.Info;
using DriverAssistant.Mobile.Pages.Login;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.ViewModels.Components;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Factories;
using DriverAssistant.Mobile.Pages.CompletedComponents;
using DriverAssistant.Mobile.Pages.Messages;
using IContainer = DriverAssistant.Mobile.Interfaces.IContainer;

namespace DriverAssistant.Mobile.Helpers
{
    /// <summary>
    /// Builds the app-wide Autofac container; called once at startup with an optional platform
    /// callback.
    /// </summary>
    public static class DIInitializer
    {
        /// <summary>
        /// The callback may be null; when given, it runs after every shared registration, so a
        /// platform registration for the same service replaces the one made here, because Autofac
        /// resolves the last registration.
        /// </summary>
        public static IContainer Init(Action<ContainerBuilder> parentdicallback)
        {
            // Nothing is constructed here. Constructors run when a type is first resolved, so a
            // singleton may depend on a service registered further down, and order matters only
            // when two registrations serve the same service.
            var builder = new ContainerBuilder();
            // As a singleton, one DriverContext is shared by every consumer of IDriverContext, so
            // any state it carries is visible to all of them for the life of the container.
            builder.RegisterType<DriverContext>().As<IDriverContext>().SingleInstance();

            // The container wrapper is registered inside itself so services can take IContainer
            // and resolve types at runtime.
            builder.RegisterType<Container>()
                   .As<IContainer>()
                   .SingleInstance();

            // A singleton that takes a page or view model in its constructor keeps that one
            // instance for good, so transient types are best obtained through IContainer at the
            // moment they are needed.
            builder.RegisterType<NavigationService>()
                .As<INavigateService>()
                .SingleInstance();

            builder.RegisterType<GeolocatorService>()
               .As<IGeolocator>()
               .SingleInstance();

            builder.RegisterType<PermissionService>()
                .As<IPermissionService>()
                .SingleInstance();

            builder.RegisterType<ImageCaptureService>()
                .As<IImageCapture>()
                .SingleInstance();

            builder.RegisterType<MapDirectionsService>()
                .As<IMapDirectionsService>()
                .SingleInstance();

            builder.RegisterType<PushToken>()
                .As<IPushToken>()
                .SingleInstance();

            // A platform callback can register another IDBInitializer to replace this one, since
            // its registration comes later.
            builder.RegisterType<ReleaseDBInitializer>()
                .As<IDBInitializer>()
                .SingleInstance();

            builder.RegisterType<PingService>()
                .As<IPingService>()
                .SingleInstance();

            builder.RegisterType<AppSettings>()
                .As<IAppSettings>()
                .SingleInstance();

            builder.RegisterType<SMSAthenticationService>()
                .As<ISMSAthenticationService>()
                .SingleInstance();

            builder.RegisterType<HttpDataHelper>()
                .As<IHttpDataHelper>()
                .SingleInstance();

            builder.RegisterType<MessagingService>()
                .As<IMessageService>()
                .SingleInstance();

            // The Services prefix pins this registration to the class in that namespace.
            builder.RegisterType<Services.LocationTrackingSchedule>()
                .As<ILocationTrackingSchedule>()
                .SingleInstance();

            // Same prefix rule as above; IGeolocationService is a separate service from the
            // IGeolocator registered earlier, and each has its own singleton.
            builder.RegisterType<Services.GeolocationService>()
               .As<IGeolocationService>()
               .SingleInstance();

            builder.RegisterType<PhoneDialer>()
                .As<IPhoneDialer>()
                .SingleInstance();

            // The existing messaging-center singleton is handed over as is, so code that resolves
            // IMessagingCenter and code that uses MessagingCenter.Instance share one subscriber
            // list.
            builder.RegisterInstance(MessagingCenter.Instance).As<IMessagingCenter>().SingleInstance();
            // Code that asks for ITemperatureTrackingService receives a
            // TemperatureTrackingMonitor; the class and interface names differ, so search by the
            // interface when tracing callers.
            builder.RegisterType<TemperatureTrackingMonitor>()
                .As<ITemperatureTrackingService>()
                .SingleInstance();
            
            builder.RegisterType<TemperatureTrackingSchedule>()
                .As<ITemperatureTrackingSchedule>()
                .SingleInstance();

            // Same Services prefix rule as the schedule registrations above.
            builder.RegisterType<Services.Validator>()
                .As<IValidator>()
                .SingleInstance();

			// Registered once, so every consumer of IDBConnectionString shares the same object.
			builder.RegisterType<FileDBConnectionString>()
				.As<IDBConnectionString>()
				.SingleInstance();
			
            // Registered as itself here, and under ICleanupLoadStops further down; these are two
            // separate singletons, so resolving by class and by interface yields different
            // objects.
            builder.RegisterType<CleanupLoadStops>()
				.SingleInstance();
			
			// Each sync service from here down is a singleton, so any in-memory state it holds
			// lives across every use until the container is gone.
			builder.RegisterType<AuthenticatedSyncService>()
				.As<IAuthenticatedSyncService>()
				.SingleInstance();

            builder.RegisterType<LoadStopServerUpSync>()
                .As<ILoadStopServerUpSync>()
                .SingleInstance();

            builder.RegisterType<TemperatureServerSync>()
                .As<ITemperatureServerSync>()
                .SingleInstance();

            builder.RegisterType<GoelocationServerSync>()
                .As<IGeolocationServerSync>()
                .SingleInstance();

            builder.RegisterType<CompanyServerSync>()
                .As<ICompanyServerSync>()
                .SingleInstance();

            builder.RegisterType<LoadStopServerSync>()
                .As<ILoadStopServerSync>()
                .SingleInstance();

            builder.RegisterType<DriverMessagesServerSync>()
                .As<IDriverMessagesServerSync>()
                .SingleInstance();

            builder.RegisterType<Services.PushTokenServerSync>()
                .As<IPushTokenServerSync>()
                .SingleInstance();

            // SyncService is built only when first resolved; every constructor dependency it takes
            // must be registered in this method or by the callback, or resolving it throws.
            builder.RegisterType<SyncService>()
                .As<ISyncService>()
                .SingleInstance();

            builder.RegisterType<ComponentServerUpSync>()
                .As<IComponentServerUpSync>()
                .SingleInstance();

            builder.RegisterType<LoadStopServerDownSync>()
                .As<ILoadStopServerDownSync>()
                .SingleInstance();

            builder.RegisterType<AuthenticatedAcceptService>()
                .As<IAuthenticatedAcceptService>()
                .SingleInstance();

            // The factory object itself is shared like its neighbours; what it creates, and how,
            // is decided by its own code.
            builder.RegisterType<CreationLoadStopViewsFactory>().As<ICreationLoadStopViewsFactory>().SingleInstance();
            
			builder.RegisterType<DeviceManagerService>()
				.As<IDeviceManagerService>()
				.SingleInstance();

            // This is the registration that serves ICleanupLoadStops.
            builder.RegisterType<CleanupLoadStops>().As<ICleanupLoadStops>().SingleInstance();        
            
            #region Pages

            // Pages, view models and component containers carry no lifetime, so Autofac gives
            // instance per dependency and each resolve returns a new object with fresh state.
            builder.RegisterType<ProfilePage>();
            // RegisterType without As exposes only the concrete type, so these pages are resolved
            // by class; asking for a base type or interface they implement fails unless that is
            // registered too.
            builder.RegisterType<TermsandConditionsPage>();
            builder.RegisterType<PhoneAuthenticatingPage>();
            builder.RegisterType<AuthenticatingPage>();
            // Since each resolve builds a new RootPage, a caller that needs the root page already
            // on screen must keep its own reference to it.
            builder.RegisterType<RootPage>();
            builder.RegisterType<ApprovalDetailPage>();
            builder.RegisterType<ApprovedStopDetailsPage>();
            builder.RegisterType<ActiveStopsPage>();
            builder.RegisterType<MenuPage>();
            builder.RegisterType<SettingsPage>();
            builder.RegisterType<SignatureCapturePage>();
            builder.RegisterType<CustomScanPage>();
            builder.RegisterType<RejectedStopsPage>();
            builder.RegisterType<CompletedStopsPage>();
            builder.RegisterType<CompletedStopResultsPage>();
            builder.RegisterType<CommodityEditPage>();
            builder.RegisterType<EnterTemperaturePage>();
            builder.RegisterType<DriverMessagesPage>();
            builder.RegisterType<DriverMessagesPageDetails>();
            builder.RegisterType<PendingStopsGroupListPage>();
            builder.RegisterType<JobLogPage>();

            #endregion

            #region View Models

            // For view models the per-resolve rule means state kept on one does not survive
            // navigating away and back unless the caller holds on to the instance.
            builder.RegisterType<PhoneNumberVerificationViewModel>();
            builder.RegisterType<DriverProfileViewModel>();
            builder.RegisterType<ApprovalDetailViewModel>();
            builder.RegisterType<AcceptLoadStopsViewModel>();
            builder.RegisterType<AuthenticationViewModel>();
            builder.RegisterType<MenuPageViewModel>();
            builder.RegisterType<AppointmentComponentViewModel>();
            builder.RegisterType<CommentComponentViewModel>();
            builder.RegisterType<CapacityComponentViewModel>();
            builder.RegisterType<ShipmentStatusChangeComponentViewModel>();
            builder.RegisterType<SignatureCaptureComponentViewModel>();
            builder.RegisterType<SignaturePageViewModel>();
            builder.RegisterType<BarCodeScanViewModel>();
            builder.RegisterType<ChecklistComponentViewModel>();
            // ChecklistComponentItem sits among the view models and is transient in the same way,
            // so each resolve gives a separate item.
            builder.RegisterType<ChecklistComponentItem>();
            builder.RegisterType<TextFieldComponentViewModel>();
            builder.RegisterType<ScanPageViewModel>();
            builder.RegisterType<ConfirmationComponentViewModel>();
            builder.RegisterType<AcknowledgementComponentViewModel>();
            builder.RegisterType<RejectedStopsViewModel>();
            builder.RegisterType<CompletedStopsViewModel>();
            builder.RegisterType<CompletedStopsResultsViewModel>();
            builder.RegisterType<ImageCaptureViewModel>();
            builder.RegisterType<CommodityComponentViewModel>();
            builder.RegisterType<CommodityItemComponentViewModel>();
            builder.RegisterType<MapInfoControlViewModel>();
            builder.RegisterType<AccessorialComponentViewModel>();
            builder.RegisterType<PendingStopsListViewModel>();
            builder.RegisterType<SettingsViewModel>();
            builder.RegisterType<ActiveStopsViewModel>();
            builder.RegisterType<TemperatureViewModel>();
            builder.RegisterType<AccessorialCompletedViewModel>();
            // The full namespace is written because ViewModels.CompletedViewModel has no using
            // directive at the top of this file.
            builder.RegisterType<DriverAssistant.Mobile.ViewModels.CompletedViewModel.AcknowledgementCompletedViewModel>();
            builder.RegisterType<DriverAssistant.Mobile.ViewModels.CompletedViewModel.AppointmentCompletedViewModel>();
            
            #endregion

            #region Component Containers

            // The Completed containers are registered separately from the editable ones, so
            // completed-stop screens resolve their own read-only types.
            builder.RegisterType<CommentComponentsContainer>();
            // Each container type has its own line, so a new component kind must be added here,
            // for the editable version and for any Completed version, before it can be resolved.
            builder.RegisterType<AppointmentComponentsContainer>();
            builder.RegisterType<CapacityComponentsContainer>();
            builder.RegisterType<ShipmentStatusComponentsContainer>();
            builder.RegisterType<SignatureCaptureComponentsContainer>();
            builder.RegisterType<BarCodeComponentsContainer>();
            builder.RegisterType<CheckListComponentsContainer>();
            builder.RegisterType<TextFieldComponentsContainer>();
            builder.RegisterType<ConfirmationComponentsContainer>();
            builder.RegisterType<AcknowledgementComponentsContainer>();
            builder.RegisterType<AcknowledgementComponentsContainerCompleted>();
            builder.RegisterType<AppointmentComponentsContainerCompleted>();
            builder.RegisterType<ImageCaptureComponentsContainer>();
            builder.RegisterType<BarCodeComponentsContainerCompleted>();
            builder.RegisterType<CapacityComponentsContainerCompleted>();
            builder.RegisterType<CheckListComponentsContainerCompleted>();
            builder.RegisterType<CommentComponentsContainerCompleted>();
            builder.RegisterType<ConfirmationComponentsContainerCompleted>();
            builder.RegisterType<ImageCaptureComponentsContainerCompleted>();
            builder.RegisterType<ShipmentStatusComponentsContainerCompleted>();
            builder.RegisterType<SignatureCaptureComponentsContainerCompleted>();
            builder.RegisterType<TextFieldComponentsContainerCompleted>();
            builder.RegisterType<CommodityComponentsContainer>();
            // MapInfoControl sits with the containers, while MapInfoControlViewModel is registered
            // among the view models above; both are transient, so each resolve of either is a
            // separate object.
            builder.RegisterType<MapInfoControl>();
            // This Completed type breaks the naming pattern of its neighbours, so look it up by
            // this exact name.
            builder.RegisterType<CommodityContainerCompleted>();
            builder.RegisterType<AccessorialComponentsContainer>();
            builder.RegisterType<AccessorialComponentsContainerCompleted>();

            #endregion
            // Must run before Build, since registrations added after building are not seen by the
            // container.
            parentdicallback?.Invoke(builder);

            // ContainerBuildOptions.None keeps Autofac's default start-up behaviour.
            return new Container(builder.Build(ContainerBuildOptions.None));
        }
    }
}
