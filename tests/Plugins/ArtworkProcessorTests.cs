using System.Drawing;
using System.Threading;
using Dranefen.Imaging;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginsInterface.Artwork;
using Xunit;

namespace Dranefen.Tests
{
    public class ArtworkProcessorTests
    {
        // The build copies the real artwork and filtering plugins into the tests' plug-in folder:
        // "Artistic invert" inverts a layer copied from the image and screens it back onto it.
        [Fact]
        public void PlaysAnArtworkWithItsLayerBlockReportingProgress()
        {
            PluginsManager.LoadPlugins();
            ArtworkPluginBase artwork = (ArtworkPluginBase)((BasePluginController)PluginsManager.ArtworkPlugins["ArtisticInvert"]).BaseInstance;
            Color orange = Color.FromArgb(200, 100, 50);
            Bitmap bitmap = PluginTestHelpers.Filled(500, 500, orange);
            ArtworkProcessor processor = new ArtworkProcessor(bitmap);
            ManualResetEvent finished = new ManualResetEvent(false);
            int stepsStarted = 0, stepsFinished = 0, stepProgress = 0;
            float progress = 0;
            processor.ArtworkStepStarted += (sender, e) => { if (e.Step is KeyBasedArtworkStep) stepsStarted++; };
            processor.ArtworkStepFinished += delegate { stepsFinished++; };
            processor.ArtworkStepProgress += delegate { Interlocked.Increment(ref stepProgress); };
            processor.ArtworkProgress += (sender, e) => progress = e.ProgressPercents;
            processor.ArtworkFinished += delegate { finished.Set(); };

            processor.Apply(artwork, null, new Rectangle[] { new Rectangle(0, 0, 250, 500) }, 1);

            Assert.True(finished.WaitOne(20000));
            byte a = 255, r = 200, g = 100, b = 50;
            PhotoshopBlenders.Screen.Blender(255, 55, 155, 205, ref a, ref r, ref g, ref b, 0);
            Assert.Equal(Color.FromArgb(a, r, g, b), bitmap.GetPixel(5, 5));
            Assert.Equal(orange, bitmap.GetPixel(300, 5));
            Assert.Equal(1, stepsStarted);
            Assert.Equal(1, stepsFinished);
            Assert.True(stepProgress > 0);
            Assert.Equal(100f, progress);
        }

        // The progress form's cancel can come after the last step has run: the run is aborted
        // and the image left as it was, so no cancelled result is handed on.
        [Fact]
        public void AnAbortAfterTheLastStepAbortsTheRun()
        {
            PluginsManager.LoadPlugins();
            ArtworkPluginBase artwork = (ArtworkPluginBase)((BasePluginController)PluginsManager.ArtworkPlugins["ArtisticInvert"]).BaseInstance;
            Color orange = Color.FromArgb(200, 100, 50);
            Bitmap bitmap = PluginTestHelpers.Filled(50, 50, orange);
            ArtworkProcessor processor = new ArtworkProcessor(bitmap);
            ManualResetEvent done = new ManualResetEvent(false);
            bool aborted = false;
            processor.ArtworkProgress += (sender, e) => { if (e.ProgressPercents == 100f) processor.Abort(); };
            processor.ArtworkFinished += delegate { done.Set(); };
            processor.ArtworkAborted += delegate { aborted = true; done.Set(); };

            processor.Apply(artwork, null, null, 1);

            Assert.True(done.WaitOne(20000));
            Assert.True(aborted);
            Assert.Equal(orange.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
        }
    }
}
