using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Global;
using Dranefen.Imaging;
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
			// the window's start: no modal sharer (3rd launch) and no update check on the real server
			MainApplication.Configuration.TotalApplicationLaunches = 3;
			MainApplication.Configuration.CheckForUpdates = false;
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
		/// Runs show (a call that runs a message loop) while the steps run one by one on a timer of
		/// its UI loop; a step returning false is tried again on the next tick. On another timer,
		/// dialogs answers the dialogs that are open, also those a step waits in. A failing step
		/// closes every window.
		/// </summary>
		private void Run(Action show, Func<bool> dialogs, params Func<bool>[] steps)
		{
			int next = 0;
			bool busy = false, seen = false;
			DateTime deadline = DateTime.Now.AddSeconds(60);
			Action<Action> guard = action =>
			{
				try
				{
					if (DateTime.Now > deadline)
						throw new TimeoutException("step " + next);
					action();
				}
				catch (Exception ex)
				{
					failure = failure ?? ex;
					next = steps.Length;
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
						form.Close();
				}
			};
			using (Timer stepper = new Timer { Interval = 100 })
			{
				stepper.Tick += delegate
				{
					if (busy || next == steps.Length)
						return;
					busy = true;
					guard(() => { if (steps[next]()) next++; });
					busy = false;
				};
				stepper.Start();
				Gui.WhileModal(() => { show(); return 0; }, () =>
				{
					seen = seen || Application.OpenForms.Count > 0;
					guard(() => dialogs());
					return next == steps.Length && seen && Application.OpenForms.Count == 0;
				});
			}
			if (failure != null)
				throw new Exception("A step failed", failure);
		}

		internal void RunMain(string[] args, Func<bool> dialogs, params Func<bool>[] steps)
		{
			Run(() => App.EntryPoint.Invoke(null, new object[] { args }), dialogs, steps);
		}

		/// <summary>Presses the named button (else OK) of an open message box.</summary>
		internal static bool Answer(string button)
		{
			Form box = Dialog("CustomMessageBox");
			if (box == null)
				return false;
			Control pressed = box.Controls.Find(button, true).FirstOrDefault(c => c.Visible) ?? box.Controls.Find("okButton", true)[0];
			((Dranefen.GUI.Button)pressed).PerformClick();
			return true;
		}

		private static Form Dialog(string typeName)
		{
			return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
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
			RunMain(new string[0], () => Answer("okButton"),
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
		public void AnErrorNoCodeCatchesOpensTheExceptionDialog()
		{
			bool shown = false;
			RunMain(new string[0], () =>
				{
					Form dialog = Dialog("ExceptionDialog");
					shown |= dialog != null;
					if (dialog != null)
						dialog.Close();
					return Answer("okButton");
				},
				() => Editor() != null,
				() =>
				{
					// the editor's next paint, from the message loop, throws once
					Control editor = Editor();
					PaintEventHandler fail = null;
					fail = delegate { editor.Paint -= fail; throw new InvalidOperationException("uncaught"); };
					editor.Paint += fail;
					editor.Invalidate();
					return true;
				},
				() => shown && Close(Open<ViewerWindow>()));
			Assert.True(shown);
		}

		[Fact]
		public void DrawModeOpensTheFileInTheEditor()
		{
			string file = Image("photo.jpg");
			string path = null;
			Size size = Size.Empty;
			RunMain(new string[] { "--drawmode", "--file", file }, () => Answer("okButton"),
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

		[Fact]
		public void DrawModeAloneOpensTheBlankViewer()
		{
			bool blank = false;
			RunMain(new string[] { "--drawmode" }, () => Answer("okButton"),
				() => Editor() != null,
				() =>
				{
					blank = !Editor().HasImage();
					return Close(Open<ViewerWindow>());
				});
			Assert.True(blank);
		}

		/// <summary>
		/// The window's start counts the launch, showing the sharer on the 3rd, then checks for
		/// updates: the stand-in has none of this product, so the check says it failed.
		/// </summary>
		[Fact]
		public void ShowingTheWindowCountsTheLaunchAndChecksForUpdates()
		{
			bool shared = false, checkedUpdates = false;
			using (new UpdateStandIn())
			{
				MainApplication.Configuration.TotalApplicationLaunches = 2;
				MainApplication.Configuration.CheckForUpdates = true;
				MainApplication.Configuration.LastUpdateCheck = DateTime.MinValue;
				RunMain(new string[0], () =>
					{
						Form sharer = Dialog("VisionsSharerForm");
						shared |= sharer != null && Close(sharer);
						checkedUpdates |= shared && Answer("okButton");
						return true;
					},
					() => checkedUpdates && Close(Open<ViewerWindow>()));
			}
			Assert.Equal(3, MainApplication.Configuration.TotalApplicationLaunches);
			Assert.NotEqual(DateTime.MinValue, MainApplication.Configuration.LastUpdateCheck);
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
			RunMain(new string[] { "--process", "--special", command, "--file", file }, () => Answer("ynNoButton"),
				() =>
				{
					Form options = Dialog("SaveOptionsDialog");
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
			RunMain(new string[] { "--process", "--special", "negative", "--list", Dranefen.General.Files.SaveListToTemp(files) }, () => Answer("ynNoButton"));
			Assert.All(files, f => Assert.Equal(Color.Magenta.ToArgb(), Read(f, 10, 10).Item2.ToArgb()));

			string message = null;
			string empty = Dranefen.General.Files.SaveListToTemp(new string[0]);
			RunMain(new string[] { "--process", "--special", "negative", "--list", empty }, () =>
			{
				Form box = Dialog("CustomMessageBox");
				if (box != null)
					message = (string)box.GetType().GetProperty("Message").GetValue(box, null);
				return Answer("okButton");
			});
			Assert.Equal(App.GetType("AppMessages").GetField("xMultifile_NoOpenedFiles").GetValue(null), message);
		}

		[Theory]
		[InlineData("photo.png")]
		[InlineData("photo.jpg")]
		[InlineData("photo.tif")]
		public void EditsAreUndoneRedoneAndSavedAndUnsavedOnesAskBeforeClosing(string name)
		{
			string file = Image(name);
			MainApplication.Configuration.AskForJpegQuality = true;
			bool qualityAsked = false, closePrompted = false;
			Size[] sizes = new Size[5];
			Func<string, ToolStripMenuItem> item = field => Field<ToolStripMenuItem>(Editor(), field);
			Func<Size> size = () => Editor().GetPreviewBitmap().Size;
			Func<bool> dialogs = () =>
			{
				Form dialog = Dialog("RotateFlipForm") ?? Dialog("ResizeDialog") ?? Dialog("JPEGQualityParamsDialog");
				if (dialog == null)
				{
					closePrompted |= Dialog("CustomMessageBox") != null && Dialog("CustomMessageBox").Controls.Find("ycnNoButton", true)[0].Visible;
					return Answer("ycnNoButton");
				}
				if (dialog.Name == "RotatePicker")
					dialog.Controls.Find("angleSelector1", true).OfType<AngleSelector>().Single().Angle = 90;
				foreach (NumericUpDown percent in dialog.Controls.Find("ntxWidth", true).Concat(dialog.Controls.Find("ntxHeight", true)))
					percent.Value = 200;
				qualityAsked |= dialog is JPEGQualityParamsDialog;
				((Dranefen.GUI.Button)dialog.Controls.Find("okButton", true).Concat(dialog.Controls.Find("btnOK", true)).Concat(dialog.Controls.Find("bt_Ok", true)).First()).PerformClick();
				return true;
			};
			Run(() => Application.Run(new ViewerWindow(file)), dialogs,
				() => Editor() != null,
				() =>
				{
					// crop the lime quarter
					Field<AdvancedPictureBox>(Editor(), "imageBox").Selection = new Region(new Rectangle(0, 0, 100, 50));
					item("openMenuItem").PerformClick();
					sizes[0] = size();
					Gui.Click(Field<Control>(Editor(), "undoButton"));
					sizes[1] = size();
					Gui.Click(Field<Control>(Editor(), "redoButton"));
					sizes[2] = size();
					item("printMenuItem").PerformClick();
					sizes[3] = size();
					item("exportMenuItem").PerformClick();
					sizes[4] = size();
					item("clearHistoryMenuItem").PerformClick();
					return true;
				},
				() =>
				{
					item("printMenuItem").PerformClick();
					return Close(Open<ViewerWindow>());
				});
			Assert.Equal(new[] { new Size(100, 50), new Size(200, 100), new Size(100, 50), new Size(50, 100), new Size(100, 200) }, sizes);
			Tuple<Size, Color> saved = Read(file, 50, 100);
			Assert.Equal(new Size(100, 200), saved.Item1);
			Assert.True(Gui.Near(saved.Item2, Color.Lime), saved.Item2.ToString());
			Assert.Equal(name.EndsWith(".jpg"), qualityAsked);
			Assert.True(closePrompted);
		}

		/// <summary>
		/// A 200x100 TIFF of three frames: red, lime and blue (written by the merger's page writer,
		/// as Mono's GDI+ cannot append pages).
		/// </summary>
		private string Frames(string name)
		{
			string path = Path.Combine(dir, name);
			Bitmap[] frames = new Color[] { Color.Red, Color.Lime, Color.Blue }.Select(c =>
			{
				Bitmap frame = new Bitmap(200, 100);
				using (Graphics g = Graphics.FromImage(frame))
					g.Clear(c);
				return frame;
			}).ToArray();
			using (FileStream stream = File.Create(path))
				Dranefen.Imaging.TiffPagesWriter.Write(stream, frames);
			return path;
		}

		[Fact]
		public void ViewZoomsTracksShowsChannelsAndStepsThroughFrames()
		{
			string file = Frames("frames.tif");
			Color first = Color.Empty;
			float[] zooms = new float[3];
			bool trackerShown = true;
			ImageHistogram.Channels channels = ImageHistogram.Channels.None;
			Run(() => Application.Run(new ViewerWindow(file)), () => Answer("okButton"),
				() => Editor() != null,
				() =>
				{
					first = Editor().GetPreviewBitmap().GetPixel(10, 10);
					Field<NumericUpDown>(Editor(), "frameNumeric").Value = 2;
					return true;
				},
				// the frame changes once the number stays unchanged for a moment
				() => Editor().GetPreviewBitmap().GetPixel(10, 10).ToArgb() == Color.Lime.ToArgb(),
				() =>
				{
					AdvancedPictureBox box = Field<AdvancedPictureBox>(Editor(), "imageBox");
					Func<string, Control> zoom = name => Field<ZoomControlBox>(Editor(), "zoomBox").Controls.Find(name, true)[0];
					Gui.Click(zoom("zoomInButton"));
					zooms[0] = box.Zoom;
					Gui.Click(zoom("zoomOutButton"));
					zooms[1] = box.Zoom;
					Gui.Click(zoom("zoomInButton"));
					Gui.Click(zoom("iconButton1"));
					zooms[2] = box.Zoom;
					Field<ToolStripMenuItem>(Editor(), "recentMenuItem").PerformClick();
					trackerShown = box.ShowImageTracker;
					Field<Dranefen.GUI.CheckBox>(Editor(), "gridCheck").Checked = false;
					channels = Field<ImageHistogramControl>(Editor(), "histogramControl").Channel;
					return Close(Open<ViewerWindow>());
				});
			Assert.Equal(Color.Red.ToArgb(), first.ToArgb());
			Assert.Equal(new[] { 1.25f, 1f, 1f }, zooms);
			Assert.False(trackerShown);
			Assert.Equal(ImageHistogram.Channels.None, channels & ImageHistogram.Channels.Red);
			Assert.NotEqual(ImageHistogram.Channels.None, channels & ImageHistogram.Channels.Green);
		}

		[Theory]
		[InlineData("--sendmail", "--file", "SmtpAccountSelectionWindow")]
		[InlineData("--merge", "--list", "ImageMergingDialog")]
		[InlineData("--backup", "--list", "BackupDialog")]
		[InlineData("--print", "--file", "PrintPreviewDialog")]
		public void ShellVerbsOpenTheirDialogsThroughMain(string verb, string source, string dialog)
		{
			string file = Image("photo.png");
			string argument = source == "--list" ? Dranefen.General.Files.SaveListToTemp(new string[] { file, Image("other.png") }) : file;
			string opened = FirstWindow(new string[] { verb, source, argument });
			// without a printer the print verb says so instead of opening its preview
			Assert.Contains(opened, new[] { dialog, verb == "--print" ? "CustomMessageBox" : dialog });
		}

		/// <summary>
		/// Starts Main on args (mail set to go through an SMTP account, none chosen yet) and returns
		/// the type name of the first window it opens; every window is then closed, "Yes" answering
		/// what closing asks.
		/// </summary>
		internal string FirstWindow(string[] args)
		{
			MainApplication.Configuration.EmailSendMethod = Dranefen.Global.Mail.EmailSendMethod.SMTPServer;
			MainApplication.Configuration.DefaultEmailAccount = null;
			string opened = null;
			RunMain(args, () =>
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				if (top == null)
					return false;
				opened = opened ?? Application.OpenForms.Cast<Form>().First(f => f.Visible).GetType().Name;
				// posted, so that what closing asks is answered on a later tick
				if (!Answer("ynYesButton"))
					top.BeginInvoke(new MethodInvoker(top.Close));
				return true;
			});
			return opened;
		}
	}
}
