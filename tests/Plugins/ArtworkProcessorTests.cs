using System;
using System.Drawing;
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
    // An artwork of the tests' own whose one step names a filter by key.
    public class TestArtwork : CommonArtworkPlugin
    {
        public string FilterKey;

        public TestArtwork() : base(new ArtworkConfiguration("TestArtwork")) { }
        public override string Title { get { return "Test artwork"; } }
        public override string Description { get { return "One filter"; } }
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
            steps.AddStep(new KeyBasedArtworkStep(FilterKey, null, "Filter"));
        }
    }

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

        [Fact]
        public void AStepWithoutItsFilterThrowsMissingPlugin()
        {
            PluginsManager.LoadPlugins();
            Assert.Throws<MissingPluginException>(() => ArtworkProcessor.Apply(PluginTestHelpers.Filled(8, 8, Color.Red), new TestArtwork { FilterKey = "NoSuchFilter" }, null, new Rectangle(0, 0, 8, 8), 1f));
        }
    }
}
