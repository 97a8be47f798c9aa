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
		/// may open a modal dialog: the steps after it then run inside the dialog's loop.
		/// </summary>
		private static void Run(string file, params Func<bool>[] steps)
		{
			int next = 0;
			Exception failure = null;
			DateTime deadline = DateTime.Now.AddSeconds(60);
			Gui.WhileModal(() => { Application.Run(new ViewerWindow(file)); return 0; }, () =>
			{
				try
				{
					if (DateTime.Now > deadline)
						throw new TimeoutException("step " + next);
					if (next < steps.Length)
					{
						int step = next++;
						if (!steps[step]())
							next = step;
					}
				}
				catch (Exception ex)
				{
					failure = failure ?? ex;
					next = steps.Length;
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
						form.Close();
				}
				return next == steps.Length && Application.OpenForms.Count == 0;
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

		private static void Select(ListView list, string title)
		{
			list.SelectedItems.Clear();
			list.Items.Cast<ListViewItem>().First(i => i.Text == title).Selected = true;
		}

		[Fact]
		public void ExifFormChangesAddsAndDeletesTagsAndSavesThemIntoTheFile()
		{
			// libgdiplus writes no EXIF into JPEG files, but keeps a TIFF's baseline tags.
			string file = Path.Combine(dir, "tags.tif");
			using (Bitmap plain = new Bitmap(Picture("plain.tif")))
			{
				plain.SetPropertyItem(Text(0x010E, "Hello"));
				plain.SetPropertyItem(Text(0x0131, "Painter"));
				plain.Save(file, ImageFormat.Tiff);
			}
			List<string> shown = null;
			ListView list = null;
			Run(file,
				() => Editor() != null,
				() =>
				{
					MenuItem("historyMenu", "propertiesMenuItem").PerformClick();
					return Close(Open<ViewerWindow>());
				},
				() =>
				{
					Form form = Open<SaveImageForm>();
					if (form == null)
						return false;
					list = Find<ListView>(form, "lstMetadata");
					Find<Dranefen.GUI.CheckBox>(form, "chkShowAllTitles").Checked = true;
					shown = list.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToList();
					// change the description
					Select(list, ExifEditor.GetTagTitle(EXIFIDCodes.ImageDescription));
					Gui.Field<ToolStripMenuItem>(Find<Control>(form, "_area"), "menuItemViewSelectedItem").PerformClick();
					Find<TextBox>(form, "txtStringValue").Text = "Changed";
					Find<Dranefen.GUI.Button>(form, "btnOK").PerformClick();
					// delete the software
					Select(list, ExifEditor.GetTagTitle(EXIFIDCodes.Software));
					Gui.Field<ToolStripMenuItem>(Find<Control>(form, "_area"), "menuItemDeleteSelectedItem").PerformClick();
					return true;
				},
				() => Answer("ynYesButton"),
				() =>
				{
					// add the date and time
					Find<Dranefen.GUI.Button>(Open<SaveImageForm>(), "btnClose").PerformClick();
					return true;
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
				() =>
				{
					Find<Dranefen.GUI.Button>(Open<SaveImageForm>(), "_btnSave").PerformClick();
					return true;
				},
				() => Answer("ycnYesButton"),
				() => Answer("okButton"));

			Assert.Contains(ExifEditor.GetTagTitle(EXIFIDCodes.ImageDescription) + "=Hello", shown);
			using (Bitmap saved = new Bitmap(file))
			{
				Assert.Equal("Changed", ReadText(saved, 0x010E));
				Assert.Null(ReadText(saved, 0x0131));
				Assert.Equal(DateTime.Now.Year.ToString(), ReadText(saved, 0x0132).Substring(0, 4));
			}
		}
	}
}
