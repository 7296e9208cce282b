// Stands in for the phone's main (UI) thread, Android's main Looper: one dedicated thread that
// runs queued work in order, with a SynchronizationContext so that awaits made on it resume on it.
// Public so the phone stand-in and tests can run work on it and wait for it.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The one UI thread. It starts on first use and runs for the life of the process. An
    /// exception that escapes work on it is printed (on a phone it would end the app).
    /// </summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static readonly object idle = new object();
        private static int pending;
        private static DateTime lastWork = DateTime.UtcNow;
        private static readonly Thread thread = Start();

        /// <summary>
        /// Runs after each piece of work, on the UI thread (the renderer's pass).
        /// </summary>
        internal static event Action WorkDone;

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Post(Action action)
        {
            lock (idle) pending++;
            queue.Add(action);
        }

        /// <summary>
        /// Runs the work on the UI thread; the task ends when the work's own task has ended.
        /// </summary>
        public static Task InvokeAsync(Func<Task> work)
        {
            return Queue(async () => { await work(); return true; });
        }

        public static Task InvokeAsync(Action work)
        {
            return Queue(() => { work(); return Task.FromResult(true); });
        }

        public static Task<T> InvokeAsync<T>(Func<T> work)
        {
            return Queue(() => Task.FromResult(work()));
        }

        private static Task<T> Queue<T>(Func<Task<T>> work)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async () =>
            {
                try
                {
                    done.SetResult(await work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }

        /// <summary>
        /// Runs the work on the UI thread and waits for it; call it from another thread.
        /// </summary>
        public static void Invoke(Action work)
        {
            InvokeAsync(work).GetAwaiter().GetResult();
        }

        public static T Invoke<T>(Func<T> work)
        {
            return InvokeAsync(work).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits until nothing is queued and no work has run for the quiet time; false when the
        /// timeout passes first. Call it from another thread.
        /// </summary>
        public static bool WaitIdle(TimeSpan quiet, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            lock (idle)
            {
                while (true)
                {
                    var now = DateTime.UtcNow;
                    if (pending == 0 && now - lastWork >= quiet) return true;
                    if (now >= deadline) return false;
                    var wait = pending == 0 ? lastWork + quiet - now : deadline - now;
                    Monitor.Wait(idle, wait < deadline - now ? wait : deadline - now);
                }
            }
        }

        private static Thread Start()
        {
            var ui = new Thread(Run) { IsBackground = true, Name = "UI thread" };
            ui.Start();
            return ui;
        }

        private static void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Execute(action);
                Execute(() => WorkDone?.Invoke());
                lock (idle)
                {
                    pending--;
                    lastWork = DateTime.UtcNow;
                    Monitor.PulseAll(idle);
                }
            }
        }

        private static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
            }
        }

        /// <summary>
        /// Sends continuations back to the UI thread.
        /// </summary>
        private class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                UiThread.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent)
                {
                    d(state);
                }
                else
                {
                    Invoke(() => d(state));
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
