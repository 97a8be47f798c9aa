using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Dranefen.Imaging;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
    // An artwork of the tests' own: inverts the image, then keeps per channel the brighter of it
    // and a layer copied from the original.
    public class TestArtwork : CommonArtworkPlugin
    {
        public string FilterKey = "TestInvert";

        public TestArtwork() : base(new ArtworkConfiguration("TestArtwork")) { }
        public override string Title { get { return "Test artwork"; } }
        public override string Description { get { return "Inverts and lightens"; } }
        public override string Author { get { return "Tests"; } }
        public override Version Version { get { return new Version(1, 0); } }
        public override DateTime ReleaseDate { get { return new DateTime(2020, 1, 2); } }
        public override string WebSite { get { return null; } }
        public override string Category { get { return "Test"; } }
        public override PluginParameters PreviewParameters { get { return null; } }
        public override PreviewImageTypes PreviewImageType { get { return PreviewImageTypes.Image; } }
        public override PluginSettingsEditor CreateSettingsDialog() { return new EmptyFilterSettings(); }

        public override void GenerateArtworkSteps(ArtworkStepsContainer steps, PluginParameters parameters, GlobalArtworkParams globalParams)
        {
            steps.AddStep(new KeyBasedArtworkStep(FilterKey, null, "Invert"));
            steps.BeginLayerBlock(InputSurface.OriginalImage);
            steps.EndLayerBlock(new BlendingParameters(Blenders.Maximum, 1));
        }
    }

    public class ArtworkProcessorTests
    {
        [Fact]
        public void PlaysStepsAndLayerBlocksReportingProgress()
        {
            string folder = PluginTestHelpers.PluginFolder();
            try
            {
                PluginsManager.LoadPlugins(folder);
                ((TestInvertFilter)((BasePluginController)PluginsManager.FilteringPlugins["TestInvert"]).BaseInstance).Delay = 300;
                Bitmap bitmap = PluginTestHelpers.Filled(40, 40, Color.FromArgb(200, 100, 50));
                ArtworkProcessor processor = new ArtworkProcessor(bitmap);
                ManualResetEvent finished = new ManualResetEvent(false);
                int stepsStarted = 0, stepProgress = 0;
                float progress = 0;
                processor.ArtworkStepStarted += delegate { stepsStarted++; };
                processor.ArtworkStepProgress += delegate { Interlocked.Increment(ref stepProgress); };
                processor.ArtworkProgress += (sender, e) => progress = e.ProgressPercents;
                processor.ArtworkFinished += delegate { finished.Set(); };

                processor.Apply(new TestArtwork(), null, new Rectangle[] { new Rectangle(0, 0, 20, 40) }, 1);

                Assert.True(finished.WaitOne(10000));
                Assert.Equal(Color.FromArgb(200, 155, 205), bitmap.GetPixel(5, 5));
                Assert.Equal(Color.FromArgb(200, 100, 50), bitmap.GetPixel(30, 5));
                Assert.Equal(1, stepsStarted);
                Assert.True(stepProgress > 0);
                Assert.Equal(100f, progress);
                Assert.Throws<MissingPluginException>(() => ArtworkProcessor.Apply(PluginTestHelpers.Filled(8, 8, Color.Red), new TestArtwork { FilterKey = "NoSuchFilter" }, null, new Rectangle(0, 0, 8, 8), 1f));
            }
            finally
            {
                PluginsManager.LoadPlugins();
                Directory.Delete(folder, true);
            }
        }
    }
}
