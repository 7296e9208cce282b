/*
 * Extension methods on Context that wrap the system JobScheduler: they build a job for a given
 * JobService type, schedule it, check for it and cancel it by ID.
 */
using Android.App.Job;
using Android.Content;
using Java.Lang;
 
using System.Linq; 
 

namespace DriverAssistant.Mobile.Droid.Helpers
{
    public static class JobSchedulerHelpers
    {
        public static JobInfo.Builder CreateJobBuilderUsingJobId<T>(this Context context, int jobId) where T : JobService
        {
            var javaClass = Class.FromType(typeof(T));
            var serviceName = new ComponentName(context, javaClass);

            return new JobInfo.Builder(jobId, serviceName);
        }

        public static bool Schedule(this Context context, JobInfo jobinfo)
        {
            var jobScheduler = (JobScheduler)context.GetSystemService(Context.JobSchedulerService);
            // The scheduler reports its outcome as a result code, and only ResultSuccess is turned
            // into true here.
            return jobScheduler.Schedule(jobinfo) == JobScheduler.ResultSuccess;
        }

        public static bool IsRunning(this Context context, int jobId)
        {
            var jobScheduler = (JobScheduler)context.GetSystemService(Context.JobSchedulerService);

            // Looks only at pending jobs; a periodic job stays pending between runs, so this is
            // true from scheduling until cancellation.
            return jobScheduler.AllPendingJobs.Any(a => a.Id == jobId);
        }

        public static void Cancel(this Context context, int jobId)
        {
            var jobScheduler = (JobScheduler)context.GetSystemService(Context.JobSchedulerService);
            jobScheduler.Cancel(jobId);
        }
    }
}
