using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Xunit;
using Xunit.Abstractions;

namespace Dranefen.Tests
{
	public class ArtworkEffectsTests
	{
		readonly ITestOutputHelper output;
		public ArtworkEffectsTests(ITestOutputHelper output) { this.output = output; }

		static Color Picture(int x, int y)
		{
			bool square = x >= 10 && x < 22 && y >= 10 && y < 22;
			return square ? Color.FromArgb(255, 230, 200, 60) : Color.FromArgb(255, 40 + x * 3, 90, 160 - y * 2);
		}

		[Theory]
		[InlineData("ArtisticInvert")]
		[InlineData("BoldPainting")]
		[InlineData("ColorDrawing")]
		[InlineData("ColorfulRelief")]
		[InlineData("CopperRelief")]
		[InlineData("DreamGlow")]
		[InlineData("SunnyGlow")]
		[InlineData("PencilSketch")]
		[InlineData("Relief")]
		[InlineData("ReliefPainting")]
		[InlineData("ReliefPainting2")]
		[InlineData("Tiles")]
		[InlineData("X-Ray")]
		public void Explore(string key)
		{
			PluginsManager.LoadPlugins();
			BasePluginController controller = (BasePluginController)PluginsManager.ArtworkPlugins[key];
			ArtworkPluginBase plugin = (ArtworkPluginBase)controller.BaseInstance;
			PluginSettingsEditor editor = plugin.CreateSettingsDialog();
			PluginParameters p = editor.Parameters;
			Bitmap bitmap = new Bitmap(32, 32, PixelFormat.Format32bppArgb);
			for (int x = 0; x < 32; x++) for (int y = 0; y < 32; y++) bitmap.SetPixel(x, y, Picture(x, y));
			ArtworkProcessor processor = new ArtworkProcessor(bitmap);
			ManualResetEvent done = new ManualResetEvent(false);
			bool finished = false;
			processor.ArtworkFinished += delegate { finished = true; done.Set(); };
			processor.ArtworkAborted += delegate { done.Set(); };
			processor.Apply(plugin, p, new Rectangle[] { new Rectangle(0, 0, 32, 32) }, 1);
			Assert.True(done.WaitOne(30000));
			output.WriteLine("{0} params {1} finished {2}", key, p == null ? "null" : p.GetType().Name, finished);
			foreach (int y in new int[] { 5, 16, 10, 21, 25 })
			{
				string line = "";
				foreach (int x in new int[] { 2, 9, 10, 16, 21, 22, 30 })
				{
					Color c = bitmap.GetPixel(x, y), o = Picture(x, y);
					line += string.Format("({0},{1},{2}|{3},{4},{5}) ", c.R, c.G, c.B, o.R, o.G, o.B);
				}
				output.WriteLine("y{0}: {1}", y, line);
			}
		}
	}
}
