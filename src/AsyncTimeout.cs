using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZenneNix
{
    /// <summary>
    /// Guards one asynchronous request: whichever comes first, the request's completion
    /// (TrySetCompleted) or the timeout (onTimeout), wins and the other is dropped.
    /// </summary>
    public class AsyncTimeout
    {
        private const int TimeoutMilliseconds = 10000;

        private int finished;

        public AsyncTimeout(Action onTimeout)
        {
            // The timeout runs where the request was made (the frame loop), not on a pool thread.
            TaskScheduler scheduler = SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Current;
            Task.Delay(TimeoutMilliseconds).ContinueWith(task =>
            {
                if (Interlocked.Exchange(ref finished, 1) == 0 && onTimeout != null)
                {
                    onTimeout();
                }
            }, CancellationToken.None, TaskContinuationOptions.None, scheduler);
        }

        /// <summary>True only for the first of completion and timeout.</summary>
        public bool TrySetCompleted()
        {
            return Interlocked.Exchange(ref finished, 1) == 0;
        }
    }
}
