using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.BoxNetServices;
using Dranefen.General.Mail;
using Dranefen.Global;
using Dranefen.Global.ImageMerging;
using Dranefen.Global.Mail;
using Dranefen.Global.UsageStatistics;
using Dranefen.Thumbnails;
using Microsoft.Win32;
using Xunit;

namespace Dranefen.Tests
{
	// 004 has a namespace Dranefen.GlobalConfiguration, which would win over the using above.
	using GlobalConfiguration = Dranefen.Global.GlobalConfiguration;

	/// <summary>
	/// The jobs of the Global part (006), driven through its own classes. The stand-in web server
	/// (started by BoxNetStandIn) answers the services address; a local SMTP server takes the mail.
	/// </summary>
	public class GlobalTests : IClassFixture<BoxNetStandIn>
	{
		private readonly BoxNetStandIn standIn;
		private readonly string dir = Path.Combine(Path.GetTempPath(), "global-" + Guid.NewGuid().ToString("N"));

		public GlobalTests(BoxNetStandIn standIn)
		{
			this.standIn = standIn;
			AppSettingsOverride.Set("ServicesBaseUrl", standIn.Url.Replace("/boxnet/", "/app"));
			Directory.CreateDirectory(dir);
			InstallRegistry();
		}

		/// <summary>The install keys MainApplication.GetActiveVersionKey reads (Mono's registry store).</summary>
		private static void InstallRegistry()
		{
			string product = MainApplication.ProductName.Replace("Dranefen Photo Visions ", string.Empty);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Dranefen Solutions\Dranefen Photo Visions " + product))
				key.SetValue("ActiveVersion", "1.0");
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(string.Format(@"Software\Dranefen Solutions\{0}\1.0\InstalledVersions", product)))
			{
				key.SetValue("ApplicationLocation", Path.GetTempPath());
				key.SetValue("Stage", "Test");
				key.SetValue("Path", Path.GetTempPath());
			}
		}

		private string Image(string name, int width, int height)
		{
			string path = Path.Combine(dir, name);
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
					g.Clear(Color.SteelBlue);
				bitmap.Save(path, name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
			}
			return path;
		}

		/// <summary>
		/// Runs the step on each tick of the UI loop (also inside modal dialogs) until it returns
		/// true; after 60 s every open form is closed so a stuck dialog cannot hang the run.
		/// </summary>
		private static Timer Drive(Func<bool> step)
		{
			Timer timer = new Timer { Interval = 100 };
			DateTime deadline = DateTime.Now.AddSeconds(60);
			timer.Tick += delegate
			{
				if (DateTime.Now > deadline)
				{
					timer.Stop();
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
						form.Close();
				}
				else if (step())
					timer.Stop();
			};
			timer.Start();
			return timer;
		}

		/// <summary>Runs show, closing the top form on each tick, and gives the bottom form first seen.</summary>
		private static Form FirstDialog(Action show)
		{
			Form seen = null;
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			using (Drive(() =>
			{
				seen = seen ?? Application.OpenForms.Cast<Form>().FirstOrDefault(form => !before.Contains(form));
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(form => !before.Contains(form));
				// posted, so a question the closing form asks is closed on a later tick
				if (top != null && top.IsHandleCreated)
					top.BeginInvoke(new Action(top.Close));
				return false;
			}))
				show();
			return seen;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		[Fact]
		public void SettingsKeepTheirValuesAndThePanelEditsThem()
		{
			GlobalConfiguration config = MainApplication.Configuration;
			config.DefaultJPEGQuality = 63;
			config.ResizeOnSendChoice = CustomSizes.Medium;
			using (GlobalConfigurationPanel panel = new GlobalConfigurationPanel(config))
			{
				panel.UpdateConfigurationPanel();
				Find<NumericUpDown>(panel, "threadsBox").Value = 3;
				Find<CheckBox>(panel, "usageDataBox").Checked = false;
				Find<ComboBox>(panel, "sendMethodBox").SelectedIndex = (int)EmailSendMethod.SMTPServer;
				config.SaveConfiguration();
			}

			GlobalConfiguration loaded = new GlobalConfiguration();
			Assert.Equal(3, loaded.TotalThreads);
			Assert.False(loaded.SendAnonymousUsageData);
			Assert.Equal(EmailSendMethod.SMTPServer, loaded.EmailSendMethod);
			Assert.Equal(63, loaded.DefaultJPEGQuality);
			Assert.Equal(CustomSizes.Medium, loaded.ResizeOnSendChoice);
			config.SendAnonymousUsageData = true;
		}

		[Fact]
		public void CommandLinesOpenTheDialogOfTheirVerbWithTheListedFiles()
		{
			string[] files = { Image("one.png", 20, 20), Image("two.png", 20, 20) };
			string list = Dranefen.General.Files.SaveListToTemp(files);
			MainApplication.Configuration.EmailSendMethod = EmailSendMethod.SMTPServer;
			MainApplication.Configuration.ResizeOnSendChoice = CustomSizes.Original;
			MainApplication.Configuration.DefaultEmailAccount = null;

			Func<string, Form> run = verb =>
			{
				string[] args = { verb, Constants.sendList, list };
				int i = 0;
				bool continueLoading = true;
				Form dialog = FirstDialog(() => Assert.True(MainApplication.HandleCmdLineArgument(args, ref i, ref continueLoading)));
				Assert.False(continueLoading);
				return dialog;
			};

			Form print = run(Constants.flagPrintWithPrint);
			// without a printer the print verb says so instead of opening the preview
			Assert.True(print is Dranefen.GUI.Dialogs.PrintPreviewDialog || print.GetType().Name == "CustomMessageBox");
			Assert.IsType<SmtpAccountSelectionWindow>(run(Constants.flagSendToMail));
			Assert.Equal(files, (Field(Assert.IsType<ImageMergingDialog>(run(Constants.flagMerge)), "images") as System.Collections.Generic.IList<string>).ToArray());
			Assert.IsType<BackupDialog>(run(Constants.flagBackup));
		}

		[Fact]
		public void SwitchesChangeTheSettingsAndTheInstanceLockIsHeldOnce()
		{
			CommonApplicationHandler handler = new CommonApplicationHandler();
			string id = MainApplication.Configuration.UniqueID;
			int i = 0;
			bool continueLoading = true;
			Assert.True(handler.HandleArgument(new[] { "--regenerate-uniqueid" }, ref i, ref continueLoading));
			Assert.NotEqual(id, MainApplication.Configuration.UniqueID);

			UsageStatisticsManager.AddUsageInformation(1, 2, 3);
			Assert.True(handler.HandleArgument(new[] { "--reset-usagestats" }, ref i, ref continueLoading));
			Assert.Equal(string.Empty, MainApplication.Configuration.UsageInformationEvents);

			Assert.IsType<FileAssociationDialog>(FirstDialog(() => handler.HandleArgument(new[] { "--changeassoc" }, ref i, ref continueLoading)));
			Assert.False(continueLoading);
			Assert.False(handler.HandleArgument(new[] { "--unknown" }, ref i, ref continueLoading));

			CommonApplicationHandler second = new CommonApplicationHandler();
			handler.TryToLockInstance();
			second.TryToLockInstance();
			Assert.False(handler.IsInstanceRunning);
			Assert.True(second.IsInstanceRunning);
			handler.ReleaseInstanceLock();
			second.ReleaseInstanceLock();
		}

		[Fact]
		public void SaveDialogGivesFormatQualityAndTargetAndFormatParametersFollowTheSetting()
		{
			MainApplication.Configuration.DefaultJPEGQuality = 80;
			using (Bitmap bitmap = new Bitmap(Image("save.png", 30, 20)))
			using (SaveImageDialog dialog = new SaveImageDialog(new[] { bitmap }, ImageFormat.Jpeg, true))
			{
				dialog.SaveAs = Path.Combine(dir, "out.jpg");
				Assert.Equal(80L, ParameterValue(dialog.Parameters));
				Find<ComboBox>(dialog, "imgCombo").SelectedIndex = 1;
				Assert.Equal(ImageFormat.Png.Guid, dialog.TargetFormat.Guid);
				Assert.Equal(ImageFormat.Png.Guid, dialog.Codec.FormatID);
				Assert.Null(dialog.Parameters);
				Assert.Equal(Path.Combine(dir, "out.png"), dialog.SaveAs);
				Assert.NotNull(Find<PictureBox>(dialog, "picPreview").BackgroundImage);
			}

			ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
			EncoderParameters parameters;
			MainApplication.Configuration.AskForJpegQuality = true;
			MainApplication.Configuration.RememberJPEGQualityForThisSession = false;
			using (Drive(() =>
			{
				JPEGQualityParamsDialog dialog = Application.OpenForms.OfType<JPEGQualityParamsDialog>().FirstOrDefault();
				if (dialog == null)
					return false;
				Find<ComboBox>(dialog, "FQualityProfileSelector").SelectedIndex = 2;
				Find<Dranefen.GUI.RadioButton>(dialog, "rb_AlwaysAsk").Checked = true;
				Find<Dranefen.GUI.Button>(dialog, "bt_Ok").PerformClick();
				return true;
			}))
				Assert.True(MainApplication.FillFormatParameters(jpeg, null, out parameters));
			// the Low preset, and "always ask" keeps asking
			Assert.Equal(60L, ParameterValue(parameters));
			Assert.True(MainApplication.Configuration.AskForJpegQuality);

			MainApplication.Configuration.AskForJpegQuality = false;
			Assert.True(MainApplication.FillFormatParameters(jpeg, null, out parameters));
			Assert.Equal(60L, ParameterValue(parameters));
		}

		private static long ParameterValue(EncoderParameters parameters)
		{
			// EncoderParameter keeps its value in unmanaged memory (a GDI+ LONG, 32 bits).
			EncoderParameter parameter = parameters.Param[0];
			IntPtr value = (IntPtr)typeof(EncoderParameter).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.FieldType == typeof(IntPtr)).GetValue(parameter);
			return System.Runtime.InteropServices.Marshal.ReadInt32(value);
		}

		[Fact]
		public void MergingWritesOneTiffPageForEachImage()
		{
			string[] files = { Image("m1.png", 16, 16), Image("m2.jpg", 24, 12), Image("m3.png", 8, 30) };
			string output = Path.Combine(dir, "merged.tif");
			using (ImageMergingDialog dialog = new ImageMergingDialog(ImageFormat.Tiff, files))
			{
				typeof(ImageMergingDialog).GetField("filename", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, output);
				typeof(ImageMergingDialog).GetField("Merger", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, MergersFactory.FromExtension(".tif"));
				typeof(ImageMergingDialog).GetMethod("MergeImages", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null });
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
			using (Image merged = System.Drawing.Image.FromFile(output))
			{
				Assert.Equal(3, merged.GetFrameCount(FrameDimension.Page));
				merged.SelectActiveFrame(FrameDimension.Page, 1);
				Assert.Equal(new Size(24, 12), merged.Size);
			}
		}

		[Fact]
		public void PreCacheMakesTheThumbnailsOfTheFolderImages()
		{
			string folder = Path.Combine(dir, "cache");
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			string[] images = { Image(Path.Combine("cache", "c1.png"), 300, 200), Image(Path.Combine("cache", "sub", "c2.png"), 200, 300) };
			using (ImagesCaching caching = new ImagesCaching(new System.Collections.Generic.List<string> { folder }))
			using (Drive(() => false))
				caching.ShowAndStart(null);
			foreach (string image in images)
			{
				ThumbnailData thumbnail = ThumbnailsManager.GetThumbnail(image, new Size(256, 256));
				Assert.False(thumbnail.ProcessedNow);
				Assert.True(File.Exists(thumbnail.ThumbnailPath));
			}
		}

		[Fact]
		public void AssociationsAreWrittenAndRemovedInTheRegistry()
		{
			string key = @"SOFTWARE\Classes\.gz";
			using (FileAssociationDialog dialog = new FileAssociationDialog())
			{
				FileAssociationsSettings settings = Find<FileAssociationsSettings>(dialog, "fasExtensions");
				ListView extensions = Find<ListView>(settings, "listView1");
				extensions.Items.Cast<ListViewItem>().First(item => item.Text == ".gz").Checked = true;
				settings.SaveSettings();
				string ours = (string)Field(settings, "openCommandsNameString");
				using (RegistryKey written = Registry.LocalMachine.OpenSubKey(key))
					Assert.Equal(ours, written.GetValue(string.Empty));

				extensions.Items.Cast<ListViewItem>().First(item => item.Text == ".gz").Checked = false;
				settings.SaveSettings();
				using (RegistryKey restored = Registry.LocalMachine.OpenSubKey(key))
					Assert.Equal(string.Empty, restored.GetValue(string.Empty));
			}
		}

		[Fact]
		public void PicturesAreResizedWatermarkedAndMailedThroughTheChosenAccount()
		{
			string box = Path.Combine(dir, "mailbox");
			int port;
			using (Process smtp = LocalSmtpServer.Start(box, out port))
			{
				GlobalConfiguration config = MainApplication.Configuration;
				config.EmailSettings.Accounts.Clear();
				config.EmailSettings.Accounts.Add(new SmtpAccount("local", new SmtpEmail("me@example.org", "Me"), new Dranefen.General.Mail.SmtpServer("127.0.0.1", port, false), new SmtpCredentials("", "", "")));
				config.DefaultEmailAccount = null;
				config.ResizeOnSendChoice = CustomSizes.Small;
				config.AskForJpegQuality = false;
				string picture = Image("mail.png", 1600, 1200);

				using (Drive(() =>
				{
					SmtpAccountSelectionWindow accounts = Application.OpenForms.OfType<SmtpAccountSelectionWindow>().FirstOrDefault();
					if (accounts != null && Find<ListView>(accounts, "accountsList").Items.Count > 0)
					{
						Find<ListView>(accounts, "accountsList").Items[0].Selected = true;
						Find<Dranefen.GUI.Button>(accounts, "release_btn").PerformClick();
					}
					EmailRecipientsEditDialog recipients = Application.OpenForms.OfType<EmailRecipientsEditDialog>().FirstOrDefault();
					if (recipients == null)
						return false;
					Find<TextBox>(recipients, "recipientAddress0").Text = "friend@example.org";
					Find<Dranefen.GUI.Button>(recipients, "ok_btn").PerformClick();
					return true;
				}))
				using (Form owner = new Form())
				{
					// Called from another thread, the send is carried over to the owner's thread
					// with its method and watermark.
					owner.Show();
					System.Threading.Thread worker = new System.Threading.Thread(delegate() { ImageMailer.SendImages(new[] { picture }, owner, EmailSendMethod.SMTPServer, false, true); });
					worker.Start();
					while (!worker.Join(10))
						Application.DoEvents();
				}
				smtp.Kill();
			}

			MimeKit.MimeMessage mail = MimeKit.MimeMessage.Load(Directory.GetFiles(Path.Combine(box, "new")).Single());
			Assert.Equal("friend@example.org", mail.To.Mailboxes.Single().Address);
			MimeKit.MimePart attachment = mail.Attachments.OfType<MimeKit.MimePart>().Single();
			using (MemoryStream content = new MemoryStream())
			{
				attachment.Content.DecodeTo(content);
				content.Position = 0;
				using (Bitmap sent = new Bitmap(content))
				{
					Assert.Equal(new Size(640, 480), sent.Size);
					// the watermark lightens the bottom right corner of the uniform picture
					Assert.NotEqual(sent.GetPixel(10, 10).ToArgb(), Enumerable.Range(0, 200).Select(x => sent.GetPixel(639 - x / 10, 475 - x % 10).ToArgb()).Max());
				}
			}
			Assert.Contains("friend@example.org", MainApplication.Configuration.TypedAddresses.Cast<string>());
		}

		[Fact]
		public void AccountsAreConfiguredWithTheProviderLookup()
		{
			MainApplication.Configuration.EmailSettings.Accounts.Clear();
			using (SmtpAccountsConfigWindow window = new SmtpAccountsConfigWindow())
			{
				using (Drive(() =>
				{
					SmtpProvidersList lookup = Find<SmtpProvidersList>(window, "providersList");
					if (Find<Control>(lookup, "lstProviders").Controls.Count == 0)
					{
						if (Find<TextBox>(lookup, "txtKeyword").Text.Length == 0)
						{
							Find<Dranefen.GUI.Button>(window, "addButton").PerformClick();
							Find<TextBox>(window, "nameBox").Text = "Mine";
							Find<TextBox>(lookup, "txtKeyword").Text = "gmx";
							Find<Dranefen.GUI.Button>(lookup, "btnSearch").PerformClick();
						}
						return false;
					}
					SmtpProviderDetails found = (SmtpProviderDetails)Find<Control>(lookup, "lstProviders").Controls[0];
					Find<LinkLabel>(found, "useLink").GetType().GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(Find<LinkLabel>(found, "useLink"), new object[] { new LinkLabelLinkClickedEventArgs(null) });
					Find<Dranefen.GUI.Button>(window, "save_btn").PerformClick();
					return true;
				}))
					Assert.Equal(DialogResult.OK, window.ShowDialog());
			}
			SmtpSettings saved = SmtpSettings.Load(GlobalConfiguration.GetEmailConfigFilename(), true);
			Dranefen.General.Mail.SmtpServer server = saved.Accounts["Mine"].Server;
			Assert.Equal(new object[] { "mail.gmx.net", 587, true }, new object[] { server.Host, server.Port, server.UseSSL });
		}

		[Fact]
		public void AboutPrintColourExceptionDialogsAndUsageReportWork()
		{
			using (Dranefen.GUI.About about = new Dranefen.GUI.About("App", "1.2", "Beta", null))
				Assert.EndsWith("App 1.2 Beta", about.Text);

			Form shown = FirstDialog(() => MainApplication.ShowPrintDialog(Image("print.png", 10, 10), "doc", null));
			Assert.True(shown is Dranefen.GUI.Dialogs.PrintPreviewDialog || shown.GetType().Name == "CustomMessageBox");
			Assert.NotNull(FirstDialog(() => MainApplication.ShowColorDialog(Color.Red, null)));
			Assert.IsType<Dranefen.General.Forms.ExceptionDialog>(FirstDialog(() => MainApplication.ShowExceptionDialog(new InvalidOperationException("shown"))));

			GlobalConfiguration config = MainApplication.Configuration;
			config.SendAnonymousUsageData = true;
			UsageStatisticsManager.ClearUsageInformation();
			UsageStatisticsManager.AddUsageInformation(0, 0, 11, new UsageParameter("LaunchesCount", "7"));
			UsageStatisticsManager.SendUsageInformation(true);
			Assert.Equal(string.Empty, config.UsageInformationEvents);
			string[] stored = File.ReadAllLines(Path.Combine(standIn.Store, "usage", config.UniqueID + ".log"));
			Assert.EndsWith(",0,0,11,LaunchesCount=7", stored.Last());
		}
	}

	/// <summary>A local SMTP server (Debian's python3-aiosmtpd) that keeps each message as a file of the maildir box.</summary>
	internal static class LocalSmtpServer
	{
		public static Process Start(string box, out int port)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Process smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox \"{1}\"", port, box)) { UseShellExecute = false });
			for (int i = 0; i < 100 && !Directory.Exists(Path.Combine(box, "new")); i++)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(500);
			return smtp;
		}
	}
}
