using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dranefen.Global;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The editor's EXIF form, printing, mail, upload and backup (013), each started from the
	/// editor's own buttons and menus in the viewer window, on images the tests write.
	/// </summary>
	public class AppShareTests : IClassFixture<BoxNetStandIn>, IDisposable
	{
		private readonly BoxNetStandIn standIn;
		private readonly string dir = Path.Combine(Path.GetTempPath(), "appshare-" + Guid.NewGuid().ToString("N"));

		public AppShareTests(BoxNetStandIn standIn)
		{
			this.standIn = standIn;
			Directory.CreateDirectory(dir);
			MainApplication.Configuration.AskForJpegQuality = false;
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Opens the viewer window on the file and runs the steps, one a tick of the UI loop, until
		/// the window is closed; a step returning false is tried again on the next tick. A step
		/// may open a modal dialog: the steps after it then run inside the dialog's loop (each step
		/// runs from a timer of its own, as Mono fires no timer again while its tick runs).
		/// </summary>
		private static void Run(string file, params Func<bool>[] steps)
		{
			int next = 0;
			bool pending = false;
			Exception failure = null;
			DateTime deadline = DateTime.Now.AddSeconds(60);
			Gui.WhileModal(() => { Application.Run(new ViewerWindow(file)); return 0; }, () =>
			{
				if ((DateTime.Now > deadline || failure != null) && next <= steps.Length)
				{
					failure = failure ?? new TimeoutException("step " + next);
					next = steps.Length + 1;
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
						form.Close();
				}
				if (next < steps.Length && !pending)
				{
					int step = next++;
					pending = true;
					Timer once = new Timer { Interval = 1 };
					once.Tick += delegate
					{
						once.Dispose();
						pending = false;
						try
						{
							if (!steps[step]())
								next = step;
						}
						catch (Exception ex)
						{
							failure = failure ?? ex;
						}
					};
					once.Start();
				}
				return next >= steps.Length && !pending && Application.OpenForms.Count == 0;
			});
			if (failure != null)
				throw new Exception("A step failed", failure);
		}

		private static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
		}

		private static Form Open(string typeName)
		{
			return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible);
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return parent.Controls.Find(name, true).OfType<T>().First();
		}

		/// <summary>Presses the button of the open message box; false while none is open.</summary>
		private static bool Answer(string button)
		{
			Form box = Open("CustomMessageBox");
			if (box == null)
				return false;
			Find<Dranefen.GUI.Button>(box, button).PerformClick();
			return true;
		}

		private static ImageEditorPanel Editor()
		{
			ViewerWindow window = Open<ViewerWindow>();
			return window == null ? null : window.ContainerPanel.Controls.OfType<ImageEditorPanel>().Single();
		}

		private static ToolStripItem MenuItem(string menu, string item)
		{
			return Gui.Field<ContextMenuStrip>(Editor(), menu).Items[item];
		}

		private static bool Close(Form form)
		{
			form.Close();
			return true;
		}

		/// <summary>A 40x30 picture, saved in the format of its extension.</summary>
		private string Picture(string name)
		{
			string path = Path.Combine(dir, name);
			using (Bitmap bitmap = new Bitmap(40, 30))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
					g.Clear(Color.SteelBlue);
				bitmap.Save(path, name.EndsWith(".tif") ? ImageFormat.Tiff : ImageFormat.Jpeg);
			}
			return path;
		}

		/// <summary>
		/// A JPEG whose EXIF block holds the description (libgdiplus writes no EXIF into JPEGs).
		/// </summary>
		private string ExifJpeg(string name, string description)
		{
			byte[] jpeg = File.ReadAllBytes(Picture(name));
			byte[] text = Encoding.ASCII.GetBytes(description + "\0");
			MemoryStream exif = new MemoryStream();
			BinaryWriter w = new BinaryWriter(exif);
			w.Write(Encoding.ASCII.GetBytes("Exif\0\0II"));
			w.Write((short)42);
			w.Write(8);
			w.Write((short)1);
			w.Write((short)0x010E);
			w.Write((short)2);
			w.Write(text.Length);
			w.Write(26);
			w.Write(0);
			w.Write(text);
			using (FileStream file = File.Create(Path.Combine(dir, name)))
			{
				file.Write(jpeg, 0, 2);
				file.Write(new byte[] { 0xFF, 0xE1, (byte)((exif.Length + 2) >> 8), (byte)(exif.Length + 2) }, 0, 4);
				exif.WriteTo(file);
				file.Write(jpeg, 2, jpeg.Length - 2);
			}
			return Path.Combine(dir, name);
		}

		private static PropertyItem Text(int id, string text)
		{
			byte[] value = Encoding.ASCII.GetBytes(text + "\0");
			return ExifEditor.CreatePropertyItem(2, id, value.Length, value);
		}

		private static string ReadText(Bitmap bitmap, int id)
		{
			PropertyItem item = bitmap.PropertyItems.FirstOrDefault(p => p.Id == id);
			return item == null ? null : Encoding.ASCII.GetString(item.Value).TrimEnd('\0');
		}

		/// <summary>
		/// Opens the picture-properties form from the editor's file menu and runs the steps in it.
		/// </summary>
		private static void ShowProperties(string file, params Func<bool>[] steps)
		{
			Run(file, new Func<bool>[]
			{
				() => Editor() != null,
				() =>
				{
					MenuItem("historyMenu", "propertiesMenuItem").PerformClick();
					return Close(Open<ViewerWindow>());
				},
				() => Open<SaveImageForm>() != null,
			}.Concat(steps).ToArray());
		}

		private static ListView Tags()
		{
			return Find<ListView>(Open<SaveImageForm>(), "lstMetadata");
		}

		private static string[] Shown()
		{
			return Tags().Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();
		}

		private static void Select(string title)
		{
			Tags().SelectedItems.Clear();
			Tags().Items.Cast<ListViewItem>().First(i => i.Text == title).Selected = true;
		}

		private static void Use(string menuItem)
		{
			Gui.Field<ToolStripMenuItem>(Find<Control>(Open<SaveImageForm>(), "_area"), menuItem).PerformClick();
		}

		private static bool Press(string button)
		{
			Gui.Click(Find<Control>(Open<SaveImageForm>(), button));
			return true;
		}

		[Fact]
		public void ExifFormShowsChangesAddsDeletesAndUndoesTagsAndSavesThemIntoTheFile()
		{
			string description = ExifEditor.GetTagTitle(EXIFIDCodes.ImageDescription), artist = ExifEditor.GetTagTitle(EXIFIDCodes.Artist);
			string[] jpegShown = null;
			ShowProperties(ExifJpeg("photo.jpg", "Lake"), () => { jpegShown = Shown(); return Close(Open<SaveImageForm>()); });
			Assert.Contains(description + "=Lake", jpegShown);

			// libgdiplus writes no EXIF into JPEG files, but keeps a TIFF's baseline tags.
			string file = Path.Combine(dir, "tags.tif");
			using (Bitmap plain = new Bitmap(Picture("plain.tif")))
			{
				plain.SetPropertyItem(Text(0x010E, "Hello"));
				plain.SetPropertyItem(Text(0x013B, "Painter"));
				plain.Save(file, ImageFormat.Tiff);
			}
			bool undone = false;
			ShowProperties(file,
				() =>
				{
					Find<Dranefen.GUI.CheckBox>(Open<SaveImageForm>(), "chkShowAllTitles").Checked = true;
					Select(description);
					Use("menuItemViewSelectedItem");
					Find<TextBox>(Open<SaveImageForm>(), "txtStringValue").Text = "Changed";
					Press("btnOK");
					Select(artist);
					Use("menuItemDeleteSelectedItem");
					return true;
				},
				() => Answer("ynYesButton"),
				() =>
				{
					Press("_undoButton");
					undone = Shown().Contains(artist + "=Painter");
					Press("_redoButton");
					return Press("btnClose");
				},
				() =>
				{
					Form add = Open("AddPropertyDialog");
					if (add == null)
						return false;
					Find<ListView>(add, "listViewTags").Items.Cast<ListViewItem>().First(i => ((ExifTag)i.Tag).ID == 0x0132).Checked = true;
					Find<Dranefen.GUI.Button>(add, "buttonOK").PerformClick();
					return true;
				},
				() => Answer("ynYesButton"),
				() => Answer("okButton"),
				() => Press("_btnSave"),
				() => Answer("ycnYesButton"),
				() => Answer("okButton"));

			Assert.True(undone);
			using (Bitmap saved = new Bitmap(file))
			{
				Assert.Equal("Changed", ReadText(saved, 0x010E));
				Assert.Null(ReadText(saved, 0x013B));
				Assert.StartsWith(DateTime.Now.ToString("yyyy:MM:dd"), ReadText(saved, 0x0132));
			}
		}
	}
}
