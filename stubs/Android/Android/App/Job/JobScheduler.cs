// Stands in for Android.App.Job of Mono.Android (JobScheduler, JobInfo and its Builder,
// JobService, JobParameters): the scheduler keeps the scheduled jobs and runs them when the phone
// says so (RunPendingJobs), as Android runs a due job: a new service instance gets OnStartJob on
// the UI thread and the job lasts until JobFinished, or until Android's execution limit stops it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace Android.App.Job
{
    /// <summary>
    /// A job to schedule: its id, the service that runs it, and when.
    /// </summary>
    public class JobInfo : Java.Lang.Object
    {
        public int Id { get; private set; }
        public ComponentName Service { get; private set; }
        public long IntervalMillis { get; private set; }
        public bool IsPeriodic { get; private set; }
        public bool IsPersisted { get; private set; }

        /// <summary>
        /// Builds a job for a job service.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// 15 minutes: Android raises shorter periods to this.
            /// </summary>
            private const long MinPeriodMillis = 900000;

            private readonly JobInfo job = new JobInfo();

            public Builder(int jobId, ComponentName jobService)
            {
                job.Id = jobId;
                job.Service = jobService;
            }

            public Builder SetPeriodic(long intervalMillis)
            {
                job.IsPeriodic = true;
                job.IntervalMillis = Math.Max(intervalMillis, MinPeriodMillis);
                return this;
            }

            public Builder SetPersisted(bool isPersisted)
            {
                job.IsPersisted = isPersisted;
                return this;
            }

            public JobInfo Build()
            {
                return job;
            }
        }
    }

    /// <summary>
    /// Hands a running job to its service; JobFinished ends the run.
    /// </summary>
    public class JobParameters : Java.Lang.Object
    {
        internal TaskCompletionSource Finished { get; } = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    /// <summary>
    /// A service that runs scheduled jobs. OnStartJob returns true while work goes on after it
    /// returns; the service then calls JobFinished.
    /// </summary>
    public abstract class JobService : Context
    {
        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);

        public void JobFinished(JobParameters @params, bool wantsReschedule)
        {
            @params.Finished.TrySetResult();
        }
    }

    /// <summary>
    /// The phone's job scheduler (one per phone, from Context.GetSystemService).
    /// </summary>
    public class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;

        /// <summary>
        /// Android stops a job that runs longer than 10 minutes.
        /// </summary>
        private static readonly TimeSpan ExecutionLimit = TimeSpan.FromMinutes(10);

        private readonly object sync = new object();
        private readonly Dictionary<int, JobInfo> jobs = new Dictionary<int, JobInfo>();

        public IList<JobInfo> AllPendingJobs
        {
            get { lock (sync) return jobs.Values.ToList(); }
        }

        /// <summary>
        /// Scheduling again with an id that is already scheduled replaces that job. A persisted
        /// job needs the RECEIVE_BOOT_COMPLETED permission, as on Android.
        /// </summary>
        public int Schedule(JobInfo job)
        {
            if (job.IsPersisted && !AppManifest.Permissions.Contains("android.permission.RECEIVE_BOOT_COMPLETED"))
            {
                throw new ArgumentException("Error: requested job be persisted without holding RECEIVE_BOOT_COMPLETED permission.");
            }
            lock (sync) jobs[job.Id] = job;
            return ResultSuccess;
        }

        public void Cancel(int jobId)
        {
            lock (sync) jobs.Remove(jobId);
        }

        /// <summary>
        /// The phone runs every scheduled job now (stand-in); the task ends when each has finished
        /// or been stopped at the execution limit.
        /// </summary>
        public static Task RunPendingJobs()
        {
            var scheduler = (JobScheduler)Application.Context.GetSystemService(Context.JobSchedulerService);
            return Task.WhenAll(scheduler.AllPendingJobs.Select(scheduler.Run));
        }

        private async Task Run(JobInfo job)
        {
            var service = (JobService)Activator.CreateInstance(job.Service.Class.Type);
            var parameters = new JobParameters();
            await UiThread.InvokeAsync(() =>
            {
                if (!service.OnStartJob(parameters))
                {
                    parameters.Finished.TrySetResult();
                }
            });

            using var limit = new CancellationTokenSource();
            var finishedInTime = await Task.WhenAny(parameters.Finished.Task, Task.Delay(ExecutionLimit, limit.Token)) == parameters.Finished.Task;
            limit.Cancel();
            if (!finishedInTime)
            {
                await UiThread.InvokeAsync(() => service.OnStopJob(parameters));
            }
        }
    }
}
