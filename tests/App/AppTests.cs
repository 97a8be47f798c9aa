using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Global;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The jobs of the program (013): its start through Main, the viewer window with the editor,
	/// the quick commands and the shell verbs, on images the tests write.
	/// </summary>
	public class AppTests : IDisposable
	{
		private static readonly Assembly App = typeof(ViewerWindow).Assembly;
		private readonly string dir = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
		private Exception failure;

		public AppTests()
		{
			Directory.CreateDirectory(dir);
			MainApplication.Configuration.AskForJpegQuality = false;
			MainApplication.Configuration.RememberJPEGQualityForThisSession = false;
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>A 200x100 image: its left half lime above blue, its right half red.</summary>
		private string Image(string name)
		{
			string path = Path.Combine(dir, name);
			using (Bitmap bitmap = new Bitmap(200, 100))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Red);
					g.FillRectangle(Brushes.Blue, 0, 0, 100, 100);
					g.FillRectangle(Brushes.Lime, 0, 0, 100, 50);
				}
				bitmap.Save(path, ImagingFormat(path));
			}
			return path;
		}

		private static ImageFormat ImagingFormat(string path)
		{
			switch (Path.GetExtension(path))
			{
				case ".jpg": return ImageFormat.Jpeg;
				case ".tif": return ImageFormat.Tiff;
				default: return ImageFormat.Png;
			}
		}

		/// <summary>Reads the size and the colour at (x, y) of an image file.</summary>
		private static Tuple<Size, Color> Read(string path, int x, int y)
		{
			using (Bitmap bitmap = new Bitmap(path))
				return Tuple.Create(bitmap.Size, bitmap.GetPixel(x, y));
		}

		/// <summary>
		/// Runs show (a call that runs a message loop) while the steps run one by one on its UI
		/// loop; a step returning false is tried again on the next tick. Open message boxes are
		/// answered with the button named by answer first. A failing step closes every window.
		/// </summary>
		private void Run(Action show, Func<string> answer, params Func<bool>[] steps)
		{
			int next = 0;
			bool busy = false, seen = false;
			DateTime deadline = DateTime.Now.AddSeconds(60);
			Gui.WhileModal(() => { show(); return 0; }, () =>
			{
				seen = seen || Application.OpenForms.Count > 0;
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CustomMessageBox" && f.Visible);
				if (box != null)
				{
					Control button = box.Controls.Find(answer(), true).FirstOrDefault(c => c.Visible) ?? box.Controls.Find("okButton", true)[0];
					((Dranefen.GUI.Button)button).PerformClick();
					return false;
				}
				if (busy)
					return false;
				busy = true;
				try
				{
					if (DateTime.Now > deadline)
						throw new TimeoutException("step " + next);
					if (next < steps.Length && steps[next]())
						next++;
				}
				catch (Exception ex)
				{
					failure = failure ?? ex;
					next = steps.Length;
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
						form.Close();
				}
				finally
				{
					busy = false;
				}
				return next == steps.Length && seen && Application.OpenForms.Count == 0;
			});
			if (failure != null)
				throw new Exception("A step failed", failure);
		}

		private void RunMain(string[] args, Func<string> answer, params Func<bool>[] steps)
		{
			Run(() => App.EntryPoint.Invoke(null, new object[] { args }), answer, steps);
		}

		private static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
		}

		private static ImageEditorPanel Editor()
		{
			ViewerWindow window = Open<ViewerWindow>();
			return window == null ? null : window.ContainerPanel.Controls.OfType<ImageEditorPanel>().Single();
		}

		private static T Field<T>(object owner, string name)
		{
			return Gui.Field<T>(owner, name);
		}

		private static void Call(object owner, string method, params object[] args)
		{
			owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
		}

		private static bool Close(Form form)
		{
			form.Close();
			return true;
		}

		[Fact]
		public void StartsEmptyAndOpensTheImageDroppedOnIt()
		{
			string file = Image("photo.png");
			bool emptyAtStart = false;
			Bitmap shown = null;
			RunMain(new string[0], () => "okButton",
				() => Editor() != null,
				() =>
				{
					ImageEditorPanel editor = Editor();
					emptyAtStart = !editor.HasImage() && Field<PanelsHost>(editor, "effectsHost").SelectedPanel == Field<HostedPanel>(editor, "previewHost");
					DataObject data = new DataObject(DataFormats.FileDrop, new string[] { file });
					Call(editor, "OnImageDropped", editor, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move));
					shown = new Bitmap(editor.GetPreviewBitmap());
					return Close(Open<ViewerWindow>());
				});
			Assert.True(emptyAtStart);
			Assert.Equal(new Size(200, 100), shown.Size);
			Assert.Equal(Color.Blue.ToArgb(), shown.GetPixel(10, 90).ToArgb());
		}

		[Fact]
		public void DrawModeOpensTheFileInTheEditor()
		{
			string file = Image("photo.jpg");
			string path = null;
			Size size = Size.Empty;
			RunMain(new string[] { "--drawmode", "--file", file }, () => "okButton",
				() => Editor() != null,
				() =>
				{
					path = Editor().GetImagePath();
					size = Editor().GetPreviewBitmap().Size;
					return Close(Open<ViewerWindow>());
				});
			Assert.Equal(file, path);
			Assert.Equal(new Size(200, 100), size);
		}

		[Theory]
		[InlineData("rotate90", "photo.png", 100, 200, 90, 10, 0xFF00FF00)]
		[InlineData("rotate270", "photo.png", 100, 200, 10, 190, 0xFF00FF00)]
		[InlineData("flipvertical", "photo.png", 200, 100, 10, 90, 0xFF00FF00)]
		[InlineData("fliphorizontal", "photo.png", 200, 100, 190, 10, 0xFF00FF00)]
		[InlineData("resize800x600", "photo.png", 800, 400, 10, 10, 0xFF00FF00)]
		[InlineData("resize1024x768", "photo.png", 1024, 512, 10, 10, 0xFF00FF00)]
		[InlineData("resize1280x960", "photo.png", 1280, 640, 10, 10, 0xFF00FF00)]
		[InlineData("resize1600x1200", "photo.png", 1600, 800, 10, 10, 0xFF00FF00)]
		[InlineData("resize1920x1440", "photo.png", 1920, 960, 10, 10, 0xFF00FF00)]
		[InlineData("resizeauto", "photo.png", 0, 0, 10, 10, 0xFF00FF00)]
		[InlineData("resize50", "photo.png", 100, 50, 10, 10, 0xFF00FF00)]
		[InlineData("resize200", "photo.png", 400, 200, 10, 10, 0xFF00FF00)]
		[InlineData("grayscale", "photo.png", 200, 100, 10, 10, 0xFF959595)]
		[InlineData("blackandwhite", "photo.png", 200, 100, 10, 90, 0xFF000000)]
		[InlineData("negative", "photo.png", 200, 100, 10, 10, 0xFFFF00FF)]
		[InlineData("convert", "photo.bmp", 200, 100, 10, 10, 0xFF00FF00)]
		public void QuickCommandWritesTheChangedImage(string command, string output, int width, int height, int x, int y, uint argb)
		{
			string file = Image("photo.png");
			if (width == 0)
			{
				// automatic: fitted into the screen
				Size screen = Screen.PrimaryScreen.Bounds.Size;
				float scale = Math.Min(screen.Width / 200f, screen.Height / 100f);
				width = (int)(200 * scale);
				height = (int)(100 * scale);
			}
			// "No" lets the batch run; the convert command asks its format first
			RunMain(new string[] { "--process", "--special", command, "--file", file }, () => "ynNoButton",
				() =>
				{
					Form options = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SaveOptionsDialog" && f.Visible);
					if (options == null)
						return command != "convert";
					options.Controls.Find("formatBox", true).OfType<ComboBox>().Single().SelectedItem = "BMP";
					((Dranefen.GUI.Button)options.Controls.Find("okButton", true)[0]).PerformClick();
					return true;
				});
			Tuple<Size, Color> result = Read(Path.Combine(dir, output), x, y);
			Assert.Equal(new Size(width, height), result.Item1);
			Assert.True(Gui.Near(result.Item2, Color.FromArgb((int)argb)), result.Item2.ToString());
		}

		[Fact]
		public void BatchListDoesEveryFileAndAnEmptyListSaysSo()
		{
			string[] files = { Image("one.png"), Image("two.png") };
			RunMain(new string[] { "--process", "--special", "negative", "--list", Dranefen.General.Files.SaveListToTemp(files) }, () => "ynNoButton");
			Assert.All(files, f => Assert.Equal(Color.Magenta.ToArgb(), Read(f, 10, 10).Item2.ToArgb()));

			string message = null;
			string empty = Dranefen.General.Files.SaveListToTemp(new string[0]);
			RunMain(new string[] { "--process", "--special", "negative", "--list", empty }, () =>
			{
				Form box = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "CustomMessageBox");
				message = (string)box.GetType().GetProperty("Message").GetValue(box, null);
				return "okButton";
			});
			Assert.Equal(App.GetType("AppMessages").GetField("xMultifile_NoOpenedFiles").GetValue(null), message);
		}
	}
}
