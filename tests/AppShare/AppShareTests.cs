using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dranefen.BoxNetServices;
using Dranefen.General.Mail;
using Dranefen.Global;
using Dranefen.Global.Mail;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
	// 004 has a namespace Dranefen.GlobalConfiguration, which would win over the using above.
	using GlobalConfiguration = Dranefen.Global.GlobalConfiguration;
	using Timer = System.Windows.Forms.Timer;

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
			// the window's start: no modal sharer (3rd launch) and no update check on the real server
			MainApplication.Configuration.TotalApplicationLaunches = 3;
			MainApplication.Configuration.CheckForUpdates = false;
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
			string dateColumns = null;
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
				// OK with no tag checked adds nothing and says so
				() =>
				{
					Form add = Open("AddPropertyDialog");
					if (add == null)
						return false;
					Find<Dranefen.GUI.Button>(add, "buttonOK").PerformClick();
					return true;
				},
				() => Answer("ynYesButton"),
				() => Answer("okButton"),
				() => Press("btnClose"),
				() =>
				{
					Form add = Open("AddPropertyDialog");
					if (add == null)
						return false;
					ListViewItem date = Find<ListView>(add, "listViewTags").Items.Cast<ListViewItem>().First(i => ((ExifTag)i.Tag).ID == 0x0132);
					dateColumns = date.SubItems[1].Text + "|" + date.SubItems[2].Text;
					date.Checked = true;
					Find<Dranefen.GUI.Button>(add, "buttonOK").PerformClick();
					return true;
				},
				() => Answer("ynYesButton"),
				() => Answer("okButton"),
				() => Press("_btnSave"),
				() => Answer("ycnYesButton"),
				() => Answer("okButton"));

			Assert.True(undone);
			Assert.Equal("306|" + ExifEditor.AvailableTags.Find(t => t.ID == 0x0132).Description, dateColumns);
			using (Bitmap saved = new Bitmap(file))
			{
				Assert.Equal("Changed", ReadText(saved, 0x010E));
				Assert.Null(ReadText(saved, 0x013B));
				Assert.StartsWith(DateTime.Now.ToString("yyyy:MM:dd"), ReadText(saved, 0x0132));
			}
		}

		/// <summary>
		/// An uncompressed TIFF of 40x30 pages, one colour each (libgdiplus writes no multi-page
		/// TIFF).
		/// </summary>
		private string Pages(string name, params Color[] colours)
		{
			string path = Path.Combine(dir, name);
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(new byte[] { 0x49, 0x49, 42, 0, 8, 0, 0, 0 });
				for (int page = 0; page < colours.Length; page++)
				{
					int data = (int)w.BaseStream.Position + 2 + 9 * 12 + 4;
					int[][] tags = { new[] { 256, 40 }, new[] { 257, 30 }, new[] { 258, 8 }, new[] { 259, 1 }, new[] { 262, 2 }, new[] { 273, data }, new[] { 277, 3 }, new[] { 278, 30 }, new[] { 279, 3600 } };
					w.Write((short)tags.Length);
					foreach (int[] tag in tags)
					{
						w.Write((short)tag[0]);
						w.Write((short)4);
						w.Write(1);
						w.Write(tag[1]);
					}
					w.Write(page + 1 < colours.Length ? data + 3600 : 0);
					for (int i = 0; i < 1200; i++)
						w.Write(new byte[] { colours[page].R, colours[page].G, colours[page].B });
				}
			}
			return path;
		}

		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		public void PrintPreviewOpensWithTheImageOrEachOfItsFrames(int frames)
		{
			string file = Pages("pages.tif", new[] { Color.Red, Color.Lime, Color.Blue }.Take(frames).ToArray());
			int items = 0;
			using (new CupsStandIn())
			{
				Run(file,
					() => Editor() != null,
					() =>
					{
						Gui.Click(Gui.Field<Control>(Editor(), "resizeButton"));
						return Close(Open<ViewerWindow>());
					},
					() =>
					{
						Dranefen.GUI.Dialogs.PrintPreviewDialog preview = Open<Dranefen.GUI.Dialogs.PrintPreviewDialog>();
						if (preview == null)
							return false;
						items = Gui.Field<System.Collections.ICollection>(preview, "imgs").Count;
						return Close(preview);
					});
			}
			Assert.Equal(frames, items);
		}

		[Fact]
		public void MailSendsTheImageThroughTheSmtpAccount()
		{
			// netDumbster drops the connection on a MIME part without a Content-ID, as the mailer's
			// attachments are; Debian's aiosmtpd keeps each message as a file of a maildir.
			string box = Path.Combine(dir, "mailbox");
			string file = Picture("photo.jpg");
			int port;
			using (Process smtp = LocalSmtpServer.Start(box, out port))
			{
				GlobalConfiguration config = MainApplication.Configuration;
				SmtpAccount account = new SmtpAccount("local", new SmtpEmail("me@example.org", "Me"), new SmtpServer("127.0.0.1", port, false), new SmtpCredentials("", "", ""));
				config.EmailSettings.Accounts.Clear();
				config.EmailSettings.Accounts.Add(account);
				config.DefaultEmailAccount = account;
				config.EmailSendMethod = EmailSendMethod.SMTPServer;
				config.ResizeOnSendChoice = CustomSizes.Original;
				Run(file,
					() => Editor() != null,
					() =>
					{
						Gui.Field<ToolStripMenuItem>(Editor(), "removeLayerMenuItem").PerformClick();
						return Close(Open<ViewerWindow>());
					},
					() =>
					{
						EmailRecipientsEditDialog recipients = Open<EmailRecipientsEditDialog>();
						if (recipients == null)
							return false;
						Find<TextBox>(recipients, "recipientAddress0").Text = "friend@example.org";
						Find<Dranefen.GUI.Button>(recipients, "ok_btn").PerformClick();
						return true;
					});
				smtp.Kill();
			}
			MimeKit.MimeMessage mail = MimeKit.MimeMessage.Load(Directory.GetFiles(Path.Combine(box, "new")).Single());
			Assert.Equal("friend@example.org", mail.To.Mailboxes.Single().Address);
			MimeKit.MimePart attachment = mail.Attachments.OfType<MimeKit.MimePart>().Single();
			Assert.Equal("photo.jpg", attachment.FileName);
			using (MemoryStream content = new MemoryStream())
			{
				attachment.Content.DecodeTo(content);
				Assert.Equal(File.ReadAllBytes(file), content.ToArray());
			}
		}

		[Fact]
		public void UploadSendsTheImageToFlickrAndPreviewsItsDetailsThere()
		{
			string file = Picture("lake.jpg");
			string store = Path.Combine(standIn.Store, "flickr");
			Directory.CreateDirectory(store);
			File.WriteAllLines(Path.Combine(store, "accounts.txt"), new[] { "key\tsecret\tuser-token\tuploader\t0" });
			string flickr = new Uri(new Uri(standIn.Url), "/flickr/services/").ToString();
			AppSettingsOverride.Set("FlickrRestUrl", flickr + "rest/");
			AppSettingsOverride.Set("FlickrUploadUrl", flickr + "upload/");
			AppSettingsOverride.Set("FlickrApiKey", "key");
			AppSettingsOverride.Set("FlickrSharedSecret", "secret");
			AppSettingsOverride.Set("FlickrAuthToken", "user-token");
			Dictionary<string, string> details = null;
			Run(file,
				() => Editor() != null,
				() =>
				{
					Gui.Field<ToolStripMenuItem>(Editor(), "addLayerMenuItem").PerformClick();
					return Close(Open<ViewerWindow>());
				},
				() =>
				{
					Form preview = Open("PhotoPreviewDialog");
					if (preview == null)
						return false;
					details = new[] { "title", "owner", "visibility", "page" }.ToDictionary(n => n, n => Find<Label>(preview, n).Text);
					Close(preview);
					return Close(Application.OpenForms.Cast<Form>().Last(f => f.Text == "Upload to Flickr"));
				});
			Assert.Equal("lake", details["title"]);
			Assert.Equal("uploader", details["owner"]);
			Assert.Equal("Everyone", details["visibility"]);
			string id = Path.GetFileNameWithoutExtension(new Uri(details["page"]).AbsolutePath);
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(store, "photos", id + ".jpg")));
		}

		[Fact]
		public void BackupPutsTheImageIntoTheBackupOfTheDayAtBoxNet()
		{
			string file = Picture("photo.jpg");
			string login = "editor@example.org";
			BoxNetConfiguration.Instance.CurrentAuthKey = standIn.SignIn(login);
			BoxNetConfiguration.Instance.VisionsBackupRoot = "Visions";
			Run(file,
				() => Editor() != null,
				() =>
				{
					Gui.Click(Gui.Field<Control>(Editor(), "expandButton"));
					return Close(Open<ViewerWindow>());
				},
				() =>
				{
					BackupDialog backup = Open<BackupDialog>();
					if (backup == null || Find<Dranefen.GUI.Button>(backup, "cbt").Text != "OK")
						return false;
					Find<Dranefen.GUI.Button>(backup, "cbt").PerformClick();
					return true;
				});
			// the image's folder is the backup's root: its files go into the folder of the day
			string stored = Path.Combine(standIn.Store, "boxnet", login, "Visions", BoxNetConfiguration.Instance.FormatName(DateTime.Now), "photo.jpg");
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(stored));
		}

		/// <summary>
		/// Stands in for the printing system: a CUPS server on this machine with one printer (the
		/// tests' thread's CUPS calls go to it), answering the IPP requests that Mono's printing
		/// makes; everything else, such as the printer's PPD, is not found.
		/// </summary>
		private sealed class CupsStandIn : IDisposable
		{
			[DllImport("libcups.so.2")]
			private static extern void cupsSetServer(string server);

			private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

			public CupsStandIn()
			{
				listener.Start();
				int port = ((IPEndPoint)listener.LocalEndpoint).Port;
				new Thread(() => Serve(port)) { IsBackground = true }.Start();
				cupsSetServer("127.0.0.1:" + port);
			}

			private void Serve(int port)
			{
				try
				{
					while (true)
						using (TcpClient client = listener.AcceptTcpClient())
							while (Answer(client.GetStream(), port)) { }
				}
				catch (Exception) { }	// stopped
			}

			private static bool Answer(NetworkStream stream, int port)
			{
				string head = "";
				int b;
				while (!head.EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0)
					head += (char)b;
				if (head.Length == 0)
					return false;
				string length = head.Split('\n').FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
				byte[] body = new byte[length == null ? 0 : int.Parse(length.Substring(15).Trim())];
				for (int read = 0; read < body.Length; )
					read += stream.Read(body, read, body.Length - read);
				MemoryStream reply = new MemoryStream();
				if (head.StartsWith("POST"))
				{
					// CUPS-Get-Default, CUPS-Get-Printers and Get-Printer-Attributes give the printer.
					int operation = body[2] << 8 | body[3];
					bool known = operation == 0x4001 || operation == 0x4002 || operation == 0x000B;
					reply.Write(new byte[] { 2, 0, 0, (byte)(known ? 0 : 0x06) }, 0, 4);
					reply.Write(body, 4, 4);
					reply.WriteByte(1);
					Attribute(reply, 0x47, "attributes-charset", "utf-8");
					Attribute(reply, 0x48, "attributes-natural-language", "en");
					if (known)
					{
						reply.WriteByte(4);
						Attribute(reply, 0x42, "printer-name", "Test");
						Attribute(reply, 0x45, "printer-uri-supported", "ipp://127.0.0.1:" + port + "/printers/Test");
						Attribute(reply, 0x23, "printer-state", "\0\0\0\x03");
						Attribute(reply, 0x22, "printer-is-accepting-jobs", "\x01");
					}
					reply.WriteByte(3);
				}
				string status = head.StartsWith("POST") ? "200 OK\r\nContent-Type: application/ipp" : "404 Not Found";
				byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + reply.Length + "\r\n\r\n");
				stream.Write(header, 0, header.Length);
				reply.WriteTo(stream);
				return true;
			}

			private static void Attribute(MemoryStream ipp, byte tag, string name, string value)
			{
				ipp.WriteByte(tag);
				foreach (string text in new[] { name, value })
				{
					ipp.WriteByte((byte)(text.Length >> 8));
					ipp.WriteByte((byte)text.Length);
					byte[] bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(text);
					ipp.Write(bytes, 0, bytes.Length);
				}
			}

			public void Dispose()
			{
				cupsSetServer(null);
				listener.Stop();
			}
		}
	}
}
