using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
    // Fails in its first band.
    public class TestFailingFilter : TestInvertFilter
    {
        public override void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments args, IProcessedPartDetails part)
        {
            if (part.ID == 0)
                throw new InvalidOperationException("band failed");
            Thread.Sleep(30000);
        }
    }

    public class FilterProcessorTests
    {
        private static readonly Color Orange = Color.FromArgb(200, 100, 50);
        private static readonly Color Inverted = Color.FromArgb(55, 155, 205);

        [Fact]
        public void FiltersRegionsWithThePluginFolderInvert()
        {
            PluginsManager.LoadPlugins();
            FilteringPluginBase invert = (FilteringPluginBase)((BasePluginController)PluginsManager.FilteringPlugins["Invert"]).BaseInstance;
            Bitmap bitmap = PluginTestHelpers.Filled(64, 64, Orange);
            FilterProcessor processor = new FilterProcessor(bitmap) { TotalThreads = 3 };
            ManualResetEvent completed = new ManualResetEvent(false);
            processor.FilterCompleted += delegate { completed.Set(); };

            processor.Apply(invert, null, new Rectangle[] { new Rectangle(0, 0, 32, 64) }, false);

            Assert.True(completed.WaitOne(10000));
            Assert.Equal(Inverted, bitmap.GetPixel(10, 63));
            Assert.Equal(Orange, bitmap.GetPixel(40, 0));

            FilterProcessor.Apply(bitmap, invert, null, new Rectangle(0, 0, 64, 64));
            Assert.Equal(Orange, bitmap.GetPixel(10, 63));
            Assert.Equal(Inverted, bitmap.GetPixel(40, 0));
        }

        [Fact]
        public void AbortStopsARunGoingOnSeveralThreadsWithProgress()
        {
            Bitmap bitmap = PluginTestHelpers.Filled(64, 64, Orange);
            TestInvertFilter filter = new TestInvertFilter { Delay = 30000 };
            FilterProcessor processor = new FilterProcessor(bitmap) { TotalThreads = 3 };
            int aborted = 0, completed = 0, progress = 0;
            processor.FilterProgress += delegate { Interlocked.Increment(ref progress); };
            processor.FilterAborted += delegate { aborted++; };
            processor.FilterCompleted += delegate { completed++; };

            processor.Apply(filter, null, null, false);
            for (int i = 0; i < 100 && (filter.Threads.Count < 3 || Volatile.Read(ref progress) == 0); i++)
                Thread.Sleep(50);
            processor.Abort();

            Assert.Equal(3, filter.Threads.Count);
            Assert.True(progress > 0);
            Assert.Equal(1, aborted);
            Assert.Equal(0, completed);
            Assert.Equal(ProcessStates.Idle, processor.FilterState);
            Assert.Equal(Orange, bitmap.GetPixel(5, 5));
        }

        // A band that fails while the caller waits aborts the run instead of hanging it.
        [Fact]
        public void FailingBandOfAWaitingRunAborts()
        {
            FilterProcessor processor = new FilterProcessor(PluginTestHelpers.Filled(64, 64, Orange)) { TotalThreads = 2, EnableMultiThreadingOnWait = true };
            int aborted = 0;
            processor.FilterAborted += delegate { aborted++; };

            Task run = Task.Run(() => processor.Apply(new TestFailingFilter(), null, null, true));

            Assert.True(run.Wait(10000));
            // The abort is reported from the band's own thread, which may end after Apply returns.
            System.Threading.SpinWait.SpinUntil(() => aborted > 0, 5000);
            Assert.Equal(1, aborted);

            // A filter failing on the caller's own thread leaves the processor idle and the image
            // free, so the next run has nothing to abort.
            Bitmap small = PluginTestHelpers.Filled(16, 16, Orange);
            processor = new FilterProcessor(small);
            processor.FilterAborted += delegate { aborted++; };
            Assert.Throws<InvalidOperationException>(() => processor.Apply(new TestFailingFilter(), null, null, true));
            Assert.Equal(ProcessStates.Idle, processor.FilterState);
            processor.Apply(new TestInvertFilter(), null, null, true);
            Assert.Equal(1, aborted);
            Assert.Equal(Inverted, small.GetPixel(5, 5));
        }
    }
}
