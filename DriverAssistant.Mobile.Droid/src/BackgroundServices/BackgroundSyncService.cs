/*
 * Registers a periodic Android job and, each time it fires, runs a fixed chain of sync services
 * resolved from the shared DI container. StartService schedules a persisted job under the single
 * job ID, and StopService cancels that same ID. When the system fires the job, OnStartJob starts
 * the chain on a background task and returns at once. The task then reports completion itself
 * through JobFinished, and every stage writes a tagged line to the job log.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Droid.Helpers;


namespace DriverAssistant.Mobile.Droid.BackgroundServices
{
    /// <summary>
    /// BIND_JOB_SERVICE limits binding to the system job scheduler, which finds this service by the
    /// fixed Java class Name.
    /// </summary>
    [Service(Name = "net.brivovik.mobile.DriverAssistant.Mobile.Droid.BackgroundServices.BackgroundSyncService", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]

    public class BackgroundSyncService : JobService
    {
        private static readonly string tag = "xTaiBackgroundSyncService";
        // Unique job ID for this service.
        private static readonly int JOB_ID = 44;
        /// <summary>
        /// Returning true tells the scheduler the work goes on asynchronously, so the job stays
        /// active until JobFinished is called; passing false there asks for no extra reschedule
        /// beyond the periodic one.
        /// </summary>
        public override bool OnStartJob(JobParameters jobParams)
        {
            var container = DIContainer.Container;
            IJobLog joblog = container.Resolve<IJobLog>();
                  joblog.AddLog(tag + " Beg", "OnStartJob");
            try
            {

            // Runs off the main thread in a fixed order: data sync, location upload, then
            // temperature tracking; a failure inside the pass is logged and ends the run.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    await container.Resolve<ISyncService>().RunOnce();
                    joblog.AddLog(tag + " ISyncService Finished", "OnStartJob");
                    await container.Resolve<IGeolocationServerSync>().SyncAsync(false);
                    joblog.AddLog(tag + " IGeolocationServerSync Finished", "OnStartJob");
                    await container.Resolve<ITemperatureTrackingService>().RunOnce();
                    joblog.AddLog(tag + " ITemperatureTrackingService Finished", "OnStartJob");
                    JobFinished(jobParams, false);
                }
                catch (Exception ex)
                {
                    joblog.AddLog(tag + ex.Message, "OnStartJob");
                    JobFinished(jobParams, false);
                }
            });
            }
            catch (Exception ex)
            {
                joblog.AddLog(tag + ex.Message, "OnStartJob");
                JobFinished(jobParams, false);
            }
            joblog.AddLog(tag + "End", "OnStartJob");
            return true;
        }

        /// <summary>
        /// False means a run the system stops early is not retried; the next periodic run still
        /// takes place.
        /// </summary>
        public override bool OnStopJob(JobParameters jobParams)
        {
            return false;
        }

        public static void StopService(Context context)
        {
            context.Cancel(JOB_ID);
        }

        public static void StartService(Context context)
        {
            var container = DIContainer.Container;
            IJobLog joblog = container.Resolve<IJobLog>();
            joblog.AddLog(tag + "Background service starting.", "StartService");
            // 900000 ms gives a 15-minute period, and persisting keeps the schedule across device
            // reboots.
            var myJob = context.CreateJobBuilderUsingJobId<BackgroundSyncService>(JOB_ID)
                                .SetPeriodic(900000)
                                .SetPersisted(true)
                                .Build();
            if (context.Schedule(myJob))
            {
                joblog.AddLog(tag + "Successfully Scheduled Job", "StartService");
            }
            else
            {
                joblog.AddLog(tag + "Failed Scheduled Job", "StartService");
            }
        }
    }
}
