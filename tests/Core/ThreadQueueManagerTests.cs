using System;
using System.Threading;
using System.Threading.Tasks;
using Dranefen.General.Threading;
using Xunit;

namespace Dranefen.Tests
{
    public class ThreadQueueManagerTests
    {
        [Fact]
        public void RunsQueuedWorkWithinItsThreadLimit()
        {
            ThreadQueueManager queue = new ThreadQueueManager(2);
            int running = 0, maxRunning = 0, started = 0, completed = 0, sum = 0;
            ManualResetEvent allCompleted = new ManualResetEvent(false);
            queue.ThreadStarted += delegate { Interlocked.Increment(ref started); };
            queue.ThreadCompleted += delegate { Interlocked.Increment(ref completed); };
            queue.AllThreadsCompleted += delegate { allCompleted.Set(); };
            for (int i = 1; i <= 6; i++)
            {
                queue.EnqueueThread(delegate(QueuedThreadState state)
                {
                    int now = Interlocked.Increment(ref running);
                    lock (queue) maxRunning = Math.Max(maxRunning, now);
                    Thread.Sleep(100);
                    Interlocked.Add(ref sum, (int)state.Parameters[0]);
                    Interlocked.Decrement(ref running);
                }, i);
            }
            queue.WaitUntilAllThreadsCompleted();

            Assert.True(allCompleted.WaitOne(5000));
            Assert.Equal(21, sum);
            Assert.Equal(2, maxRunning);
            Assert.Equal(6, started);
            Assert.Equal(6, completed);
        }

        // A caller already waiting when the work is aborted is released.
        [Fact]
        public void AbortStopsRunningDropsQueuedAndReleasesWaiters()
        {
            ThreadQueueManager queue = new ThreadQueueManager(2);
            int started = 0, aborted = 0;
            ManualResetEvent allAborted = new ManualResetEvent(false);
            queue.ThreadStarted += delegate { Interlocked.Increment(ref started); };
            queue.ThreadAborted += delegate { Interlocked.Increment(ref aborted); };
            queue.AllThreadsAborted += delegate { allAborted.Set(); };
            for (int i = 0; i < 4; i++)
                queue.EnqueueThread(delegate { Thread.Sleep(30000); });
            while (queue.RunningThreadsCount < 2 || Volatile.Read(ref started) < 2)
                Thread.Sleep(10);

            Task waiter = Task.Run(() => queue.WaitUntilAllThreadsCompleted());
            Thread.Sleep(100);
            queue.Abort(AbortMethods.ActiveAndQueued, true);

            Assert.True(waiter.Wait(5000));
            Assert.True(allAborted.WaitOne(5000));
            Assert.Equal(2, aborted);
            Assert.Equal(2, started);
            Assert.False(queue.IsThreadsRunning);
        }
    }
}
