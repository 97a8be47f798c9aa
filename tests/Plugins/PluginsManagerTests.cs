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
    }

    public class PluginsManagerTests
    {
        // The build copies the real filtering plugins into the tests' plug-in folder.
        [Fact]
        public void FindsThePluginFolderPluginsByGuidAndKeyAndKeepsTheirEnabledState()
        {
            PluginsManager.LoadPlugins();
            BasePluginController controller = (BasePluginController)PluginsManager.FilteringPlugins[new Guid("77aa2b3f-93da-4324-94b3-0782b90a7e2f")];
            SetEnabled(controller, true);
            try
            {
                Assert.Same(controller, PluginsManager.FilteringPlugins["Invert"]);
                Assert.Equal("Invert", controller.BaseInstance.Title);
                ParameterizedPluginBase plugin = (ParameterizedPluginBase)controller.BaseInstance;
                Assert.Contains(plugin.Category, PluginsManager.FilteringPlugins.GetCategories(plugin.Type));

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
                PluginsManager.LoadPlugins();
                controller = (BasePluginController)PluginsManager.FilteringPlugins["Invert"];
                Assert.False(controller.Enabled);
            }
            finally
            {
                SetEnabled(controller, true);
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

        private static void SetEnabled(BasePluginController controller, bool enabled)
        {
            controller.BaseInstance.Configuration.Enabled = enabled;
            controller.BaseInstance.Configuration.SaveConfiguration();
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
