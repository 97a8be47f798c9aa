using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Dranefen.PluginServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
    // A filter of the tests' own: inverts the colour channels of its regions, band by band.
    [Key("TestInvert"), Guid("5d0f3b7e-2c8a-4f61-9a57-0c3e7f1d2b01")]
    public class TestInvertFilter : CommonFilteringPlugin
    {
        public readonly ConcurrentDictionary<int, bool> Threads = new ConcurrentDictionary<int, bool>();
        public int Delay;

        public TestInvertFilter() : base(new FilterConfiguration("TestInvert")) { }
        public override string Title { get { return "Test invert"; } }
        public override string Description { get { return "Inverts the colours"; } }
        public override string Author { get { return "Tests"; } }
        public override Version Version { get { return new Version(1, 0); } }
        public override DateTime ReleaseDate { get { return new DateTime(2020, 1, 2); } }
        public override string WebSite { get { return null; } }
        public override string Type { get { return "Test"; } }
        public override string Category { get { return "Colors"; } }

        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments args, IProcessedPartDetails part)
        {
            Threads[Thread.CurrentThread.ManagedThreadId] = true;
            Thread.Sleep(Delay);
            for (int r = 0; r < args.Bounds.Length; r++)
                for (int y = part.PartTop[r]; y < part.PartBottom[r]; y++)
                    for (int x = args.Bounds[r].Left; x < args.Bounds[r].Right; x++, part.CompletedPixels++)
                    {
                        byte* pixel = target.GetPixelPointerAsByte(x, y);
                        for (int c = 0; c < 3; c++)
                            pixel[c] = (byte)(255 - pixel[c]);
                    }
        }
    }

    internal static class PluginTestHelpers
    {
        public static Bitmap Filled(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        // A plug-in folder holding a copy of the tests' assembly, so the tests' own plugins load
        // from it.
        public static string PluginFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(TestInvertFilter).Assembly.Location, Path.Combine(folder, "TestPlugins.dll"));
            return folder;
        }

        public static void SetEnabled(string configurationName, bool enabled)
        {
            FilterConfiguration configuration = new FilterConfiguration(configurationName);
            configuration.Enabled = enabled;
            configuration.SaveConfiguration();
        }
    }

    public class PluginsManagerTests
    {
        [Fact]
        public void FindsPluginsByGuidAndKeyAndKeepsTheirEnabledState()
        {
            string folder = PluginTestHelpers.PluginFolder();
            PluginTestHelpers.SetEnabled("TestInvert", true);
            try
            {
                PluginsManager.LoadPlugins(folder);
                BasePluginController controller = PluginsManager.FilteringPlugins[typeof(TestInvertFilter).GUID] as BasePluginController;
                Assert.IsType<TestInvertFilter>(controller.BaseInstance);
                Assert.Same(controller, PluginsManager.FilteringPlugins["TestInvert"]);
                Assert.Contains("Colors", PluginsManager.FilteringPlugins.GetCategories("Test"));

                PluginsConfiguration configuration = new PluginsConfiguration();
                PluginsCollectionEditor editor = new PluginsCollectionEditor(PluginsManager.FilteringPlugins);
                editor.LoadConfiguration();
                ItemOf(editor, controller).Checked = false;
                Assert.False(controller.Enabled);
                configuration.UndoChanges();
                Assert.True(controller.Enabled);

                editor.LoadConfiguration();
                ItemOf(editor, controller).Checked = false;
                configuration.SaveConfiguration();
                Assert.False(new FilterConfiguration("TestInvert").Enabled);
            }
            finally
            {
                PluginTestHelpers.SetEnabled("TestInvert", true);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AddedEventNamesTheController()
        {
            CategorizedPluginControllers controllers = new CategorizedPluginControllers(typeof(FilteringPluginBase), "Filtering");
            BaseController added = null;
            controllers.PluginAdded += (sender, e) => { if (e.PluginController.Type == typeof(TestInvertFilter)) added = e.PluginController; };
            controllers.LoadPlugins(typeof(TestInvertFilter).Assembly);
            Assert.Same(controllers[typeof(TestInvertFilter).GUID], added);
        }

        private static ListViewItem ItemOf(Control parent, BasePluginController controller)
        {
            foreach (Control child in parent.Controls)
            {
                ListView list = child as ListView;
                if (list != null)
                    foreach (ListViewItem item in list.Items)
                        if (item.Tag == controller)
                            return item;
                ListViewItem found = ItemOf(child, controller);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
