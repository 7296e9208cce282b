using System;
using Autofac;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Droid.Services;
using DriverAssistant.Mobile.Helpers;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Helpers
{
    /// <summary>
    /// The app's one container, built on first use by whichever comes first: MainActivity, the
    /// job service or the SMS receiver (the last two run without an activity). The Android
    /// registrations come after the shared ones, so they win.
    /// </summary>
    public static class DIContainer
    {
        private static readonly Lazy<Interfaces.IContainer> container = new Lazy<Interfaces.IContainer>(() => DIInitializer.Init(builder =>
        {
            builder.RegisterType<JobLog>().As<IJobLog>().SingleInstance();
            builder.RegisterType<SaveFilePath>().As<ISaveFilePath>().SingleInstance();
            builder.RegisterType<SMSRetrieverClient>().As<ISMSRetrieverClient>().SingleInstance();
            builder.RegisterType<SMSHashKeyhelper>().As<ISMSHashKeyhelper>().SingleInstance();
            builder.RegisterType<SpecialLocationTrackingRequest>().As<ISpecialLocationTrackingRequest>().SingleInstance();
            builder.RegisterType<LocalPushNotice>().As<ILocalPushNotice>().SingleInstance();
            builder.RegisterType<BackGroundSync>().As<IBackGroundSync>().SingleInstance();
        }));

        public static Interfaces.IContainer Container => container.Value;
    }
}
