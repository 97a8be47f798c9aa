using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Global;
using Dranefen.PluginServices;
using Dranefen.PluginsInterface;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The editor's plugins (013), through the viewer window: a filter and an artwork chosen in
	/// their tabs, previewed, applied and undone, on an image the test writes.
	/// </summary>
	public class AppPluginsTests : IDisposable
	{
		private readonly string file = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N") + ".png");

		public AppPluginsTests()
		{
			// the window's start: no modal sharer (3rd launch) and no update check on the real server
			MainApplication.Configuration.TotalApplicationLaunches = 3;
			MainApplication.Configuration.CheckForUpdates = false;
		}

		public void Dispose()
		{
			File.Delete(file);
		}

		/// <summary>Writes an image whose left half is blue and right half red.</summary>
		private void WriteImage(int width, int height)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Red);
					g.FillRectangle(Brushes.Blue, 0, 0, width / 2, height);
				}
				bitmap.Save(file, ImageFormat.Png);
			}
		}

		/// <summary>
		/// Opens the image in the viewer window and runs the steps one by one on its UI loop (a
		/// step returning false is tried again on the next tick); dialog acts on the open dialogs
		/// from a timer of its own (Mono doesn't raise a tick inside its own handler), also while
		/// a step waits in one. Then the window is closed.
		/// </summary>
		private void Run(Action dialog, params Func<ImageEditorPanel, bool>[] steps)
		{
			Exception failure = null;
			int next = 0;
			bool busy = false;
			DateTime deadline = DateTime.Now.AddSeconds(120);
			ViewerWindow window = new ViewerWindow(file);
			ImageEditorPanel editor = window.ContainerPanel.Controls.OfType<ImageEditorPanel>().Single();
			Timer timer = new Timer(), dialogTimer = new Timer();
			timer.Interval = dialogTimer.Interval = 100;
			dialogTimer.Tick += delegate { dialog(); };
			timer.Tick += delegate
			{
				try
				{
					if (DateTime.Now > deadline)
						throw new TimeoutException("step " + next);
					if (!busy && next < steps.Length)
					{
						busy = true;
						try
						{
							if (steps[next](editor))
								next++;
						}
						finally
						{
							busy = false;
						}
					}
				}
				catch (Exception ex)
				{
					failure = failure ?? ex;
					next = steps.Length;
				}
				if (next == steps.Length && !busy)
				{
					timer.Stop();
					dialogTimer.Stop();
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
						form.Dispose();
				}
			};
			timer.Start();
			dialogTimer.Start();
			Application.Run(window);
			timer.Dispose();
			dialogTimer.Dispose();
			if (failure != null)
				throw new Exception("A step failed", failure);
		}

		private static T Field<T>(object owner, string name)
		{
			return Gui.Field<T>(owner, name);
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control inner in Descendants(child))
					yield return inner;
			}
		}

		/// <summary>The thumbnail of the plugin (by class name) in a plugin tab, with its list.</summary>
		private static Tuple<ImagesFlowPanel, GraphicImage> Item(ImageEditorPanel editor, string tab, string plugin)
		{
			foreach (ImagesFlowPanel list in Descendants(Field<Control>(editor, tab)).OfType<ImagesFlowPanel>())
				foreach (GraphicImage image in list.Images)
					if (((BasePluginController)image.Tag).BaseInstance.GetType().Name == plugin)
						return Tuple.Create(list, image);
			return null;
		}

		/// <summary>Moves the mouse onto the thumbnail (and presses and releases it).</summary>
		private static void Mouse(Tuple<ImagesFlowPanel, GraphicImage> item, params string[] events)
		{
			Point at = item.Item2.Location;
			at.Offset(item.Item1.AutoScrollPosition.X + 5, item.Item1.AutoScrollPosition.Y + 5);
			foreach (string name in events)
				typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(MouseEventArgs) }, null)
					.Invoke(item.Item1, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
		}

		private static bool Visible(ImageEditorPanel editor, string name)
		{
			return Field<Control>(editor, name).Visible;
		}

		private static Color Pixel(Image image, int x, int y)
		{
			return ((Bitmap)image).GetPixel(x, y);
		}

		[Fact]
		public void FilterChosenInItsTabIsPreviewedAppliedToTheSelectionAndUndone()
		{
			WriteImage(200, 100);
			bool hoverOpened = true, previewOnly = false, oldRowDisposed = false;
			Size thumbnail = Size.Empty;
			Color applied = Color.Empty, outside = Color.Empty, undone = Color.Empty;
			Run(() => { },
				editor =>
				{
					Tuple<ImagesFlowPanel, GraphicImage> item = Item(editor, "fourthState", "BrightnessColorFilter");
					thumbnail = item.Item2.Image.Size;
					// hovering a thumbnail leaves the settings closed; a click opens them
					Mouse(item, "OnMouseMove");
					hoverOpened = Visible(editor, "taskPane");
					Mouse(item, "OnMouseMove", "OnMouseDown", "OnMouseUp");
					Field<AdvancedPictureBox>(editor, "imageBox").Selection = new Region(new Rectangle(100, 0, 100, 100));
					Descendants(Field<Control>(editor, "settingsEditor")).OfType<HorizontalTrackBar>().Single().Value = 64;
					return true;
				},
				editor =>
				{
					if (!Field<Control>(editor, "clearButton").Enabled)
						return false;
					Image shown = Field<AdvancedPictureBox>(editor, "imageBox").Image;
					previewOnly = Gui.Near(Pixel(shown, 150, 50), Color.FromArgb(255, 64, 64)) && Gui.Near(Pixel(editor.GetPreviewBitmap(), 150, 50), Color.Red);
					Gui.Click(Field<Control>(editor, "clearButton"));
					applied = Pixel(editor.GetPreviewBitmap(), 150, 50);
					outside = Pixel(editor.GetPreviewBitmap(), 50, 50);
					Gui.Click(Field<Control>(editor, "undoButton"));
					undone = Pixel(editor.GetPreviewBitmap(), 150, 50);
					return true;
				},
				editor =>
				{
					// Loading the plugins anew disposes the old category rows.
					Control panel = Field<Control>(editor, "fourthState");
					Control row = Field<Control>(panel, "controlsList").Controls[0];
					panel.GetType().GetMethod("LoadPlugins", new[] { typeof(CategorizedPluginControllers), typeof(Bitmap), typeof(bool) })
						.Invoke(panel, new object[] { PluginsManager.FilteringPlugins, null, false });
					oldRowDisposed = row.IsDisposed;
					return true;
				});
			Assert.True(oldRowDisposed);
			Assert.False(hoverOpened);
			Assert.True(thumbnail.Width > 1 && thumbnail.Height > 1, thumbnail.ToString());
			Assert.True(previewOnly);
			Assert.True(Gui.Near(applied, Color.FromArgb(255, 64, 64)), applied.ToString());
			Assert.True(Gui.Near(outside, Color.Blue), outside.ToString());
			Assert.True(Gui.Near(undone, Color.Red), undone.ToString());
		}

		[Fact]
		public void ArtworkIsAppliedInItsProgressFormAndACancelledRunLeavesTheImage()
		{
			WriteImage(1600, 1200);
			bool cancel = true, cancelledUnchanged = false, formShown = false;
			Color before = Color.Empty, after = Color.Empty;
			bool undoAfterCancel = true, undoAfterApply = false, modified = false;
			Color tiles = Color.White;
			Action dialog = () =>
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ArtworkProgressForm" && f.Visible);
				Control cancelButton = form == null ? null : Field<Control>(form, "_cancelButton");
				formShown |= form != null;
				// the first run is cancelled once it has started
				if (cancel && cancelButton != null && cancelButton.Enabled)
				{
					((Dranefen.GUI.Button)cancelButton).PerformClick();
					cancel = false;
				}
			};
			Run(dialog,
				editor =>
				{
					before = Pixel(editor.GetPreviewBitmap(), 1200, 600);
					// the tab's thumbnails are drawn, also those after an effect that can't play
					Gui.Click(Field<Control>(editor, "exitButton"));
					Image thumbnail = Item(editor, "thirdState", "TilesArtwork").Item2.Image;
					tiles = Pixel(thumbnail, thumbnail.Width / 2, thumbnail.Height / 2);
					Mouse(Item(editor, "thirdState", "PencilSketchArtwork"), "OnMouseDown", "OnMouseUp");
					return true;
				},
				editor =>
				{
					if (!Field<Control>(editor, "clearButton").Enabled)
						return false;
					Gui.Click(Field<Control>(editor, "clearButton"));
					cancelledUnchanged = !cancel && Pixel(editor.GetPreviewBitmap(), 1200, 600) == before;
					undoAfterCancel = Field<Control>(editor, "undoButton").Enabled;
					Gui.Click(Field<Control>(editor, "clearButton"));
					after = Pixel(editor.GetPreviewBitmap(), 1200, 600);
					undoAfterApply = Field<Control>(editor, "undoButton").Enabled;
					modified = editor.IsModified();
					return true;
				});
			Assert.True(formShown);
			Assert.True(cancelledUnchanged);
			Assert.False(undoAfterCancel);
			Assert.NotEqual(before, after);
			Assert.True(undoAfterApply);
			Assert.True(modified);
			Assert.NotEqual(Color.White.ToArgb(), tiles.ToArgb());
		}
	}
}
