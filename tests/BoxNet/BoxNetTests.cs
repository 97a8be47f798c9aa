using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dranefen.BoxNetServices;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// Starts the stand-in web server (stubs/, built with the solution) on a free port with an empty
	/// store, and points the program's Box.net addresses (appSettings) at it.
	/// </summary>
	public sealed class BoxNetStandIn : IDisposable
	{
		private readonly Process process;
		public readonly string Store = Path.Combine(Path.GetTempPath(), "boxnet-standin-" + Guid.NewGuid().ToString("N"));
		public readonly string Url;

		public BoxNetStandIn()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(BoxNetStandIn).Assembly.Location), "../../../../stubs/bin/Debug/net48/Stubs.exe"));
			bool mono = Type.GetType("Mono.Runtime") != null;
			string arguments = port + " \"" + Store + "\"";
			ProcessStartInfo start = mono ? new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) : new ProcessStartInfo(exe, arguments);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			process = Process.Start(start);
			process.BeginOutputReadLine();
			Url = "http://127.0.0.1:" + port + "/boxnet/";
			for (int i = 0; i < 100 && !Listening(port); i++)
				Thread.Sleep(100);

			AppSettingsOverride.Set("BoxNetApiUrl", Url + "api/1.0/");
			AppSettingsOverride.Set("BoxNetUploadUrl", Url + "api/1.0/");
			AppSettingsOverride.Set("BoxNetWebUrl", Url);
		}

		private static bool Listening(int port)
		{
			try { using (new TcpClient("127.0.0.1", port)) return true; }
			catch (SocketException) { return false; }
		}

		/// <summary>Signs the account in on the ticket's sign-in page, as the user does in the browser.</summary>
		public static void Authorize(string authUrl, string login)
		{
			using (WebClient web = new WebClient())
			{
				web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				web.UploadString(authUrl, "login=" + Uri.EscapeDataString(login) + "&password=secret");
			}
		}

		/// <summary>A token for the account, through the connector's ticket and token calls.</summary>
		public string SignIn(string login)
		{
			BoxNetConnector connector = new BoxNetConnector("key", null);
			string ticket = connector.GetTicket();
			Authorize(connector.GetAuthUrl(ticket), login);
			return connector.GetAuthToken(ticket).AuthTokenString;
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit(5000);
			try { Directory.Delete(Store, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// Lays values over the process's appSettings (ConfigurationManager.AppSettings), by wrapping
	/// the configuration system that ConfigurationManager reads through.
	/// </summary>
	public sealed class AppSettingsOverride : IInternalConfigSystem
	{
		private readonly IInternalConfigSystem inner;
		private readonly NameValueCollection values = new NameValueCollection();

		private AppSettingsOverride(IInternalConfigSystem inner)
		{
			this.inner = inner;
		}

		public static void Set(string key, string value)
		{
			ConfigurationManager.AppSettings.Get(key);	// the configuration system is set up on first use
			FieldInfo field = typeof(ConfigurationManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).First(f => f.FieldType == typeof(IInternalConfigSystem));
			IInternalConfigSystem current = (IInternalConfigSystem)field.GetValue(null);
			AppSettingsOverride settings = current as AppSettingsOverride ?? new AppSettingsOverride(current);
			settings.values[key] = value;
			field.SetValue(null, settings);
		}

		public object GetSection(string configKey)
		{
			object section = inner.GetSection(configKey);
			if (configKey != "appSettings")
				return section;
			NameValueCollection all = new NameValueCollection((NameValueCollection)section);
			foreach (string key in values)
				all[key] = values[key];
			return all;
		}

		public void RefreshConfig(string sectionName)
		{
			inner.RefreshConfig(sectionName);
		}

		public bool SupportsUserConfig
		{
			get { return inner.SupportsUserConfig; }
		}
	}

	public class BoxNetTests : IClassFixture<BoxNetStandIn>
	{
		private readonly BoxNetStandIn standIn;

		public BoxNetTests(BoxNetStandIn standIn)
		{
			this.standIn = standIn;
		}

		/// <summary>
		/// Runs the step on each tick of the UI loop (also inside modal dialogs) until it returns
		/// true; after 60 s every open form is closed so a stuck dialog cannot hang the run.
		/// </summary>
		private static System.Windows.Forms.Timer Drive(Func<bool> step)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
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

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void SignInFromThePanelKeepsTokenAndAccount()
		{
			BoxNetConfiguration config = BoxNetConfiguration.Instance;
			config.CurrentAuthKey = "";
			string login = "panel@example.org";
			using (Form host = new Form())
			{
				BoxNetConfigurationPanel panel = new BoxNetConfigurationPanel(config);
				host.Controls.Add(panel);
				host.Show();
				panel.UpdateConfigurationPanel();
				Drive(() =>
				{
					AuthenticationDialog dialog = Application.OpenForms.OfType<AuthenticationDialog>().FirstOrDefault();
					if (dialog == null || !Find<Control>(dialog, "btcontinue").Enabled)
						return false;
					BoxNetStandIn.Authorize(Find<LinkLabel>(dialog, "lnkauth").Text, login);
					Find<Dranefen.GUI.Button>(dialog, "btcontinue").PerformClick();
					return true;
				});
				Find<Dranefen.GUI.Button>(panel, "loginRegisterButton").PerformClick();

				Assert.Equal(login, config.CurrentAccountTitle);
				Assert.Equal(login, Find<LinkLabel>(panel, "loginLabel").Text);
			}
			// the kept token is one the service accepts
			Assert.NotNull(config.CurrentConnector.GetAccountTree(0, new[] { "onelevel" }));
		}

		[Fact]
		public void BackupMirrorsFoldersAndUploadsEachFile()
		{
			string login = "backup@example.org";
			BoxNetConfiguration config = BoxNetConfiguration.Instance;
			config.CurrentAuthKey = standIn.SignIn(login);
			config.VisionsBackupRoot = "Visions";
			config.BackupFolderNameStyle = BackupFolderNameStyle.Normal;
			string local = Path.Combine(Path.GetTempPath(), "boxnet-backup-" + Guid.NewGuid().ToString("N"));
			string[] files = { Path.Combine(local, "a", "one.png"), Path.Combine(local, "a", "two.png"), Path.Combine(local, "b", "three.png") };
			for (int i = 0; i < files.Length; i++)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(files[i]));
				File.WriteAllBytes(files[i], Enumerable.Range(0, 40000 + i).Select(b => (byte)(b * (i + 3))).ToArray());
			}

			using (BackupDialog dialog = new BackupDialog(files))
			{
				int lastProgress = -1;
				bool linkShown = false;
				Drive(() =>
				{
					lastProgress = Find<Dranefen.GUI.ProgressBar>(dialog, "prb").Value;
					if (Find<Dranefen.GUI.Button>(dialog, "cbt").Text != "OK")
						return false;
					linkShown = Find<LinkLabel>(dialog, "lbui").Visible;
					Find<Dranefen.GUI.Button>(dialog, "cbt").PerformClick();
					return true;
				});
				dialog.ShowDialog();

				Assert.Equal(3, dialog.Report.TotalFiles);
				Assert.Equal(0, dialog.Report.TotalFailed);
				Assert.Equal(standIn.Url + "files/0/f/" + dialog.BackupFolderId, dialog.Report.TargetUrl);
				Assert.Equal(100, lastProgress);
				Assert.True(linkShown);
			}

			string dated = Path.Combine(standIn.Store, "boxnet", login, "Visions", config.FormatName(DateTime.Now));
			foreach (string file in files)
			{
				string stored = Path.Combine(dated, Path.GetFileName(Path.GetDirectoryName(file)), Path.GetFileName(file));
				Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(stored));
			}
			Directory.Delete(local, true);
		}

		[Fact]
		public void ConnectorCallsGiveTheirResultsAndErrorsRaiseBoxNetException()
		{
			string login = "calls@example.org";
			BoxNetConnector connector = new BoxNetConnector("key", standIn.SignIn(login));
			SoapFolder first = connector.CreateFolder("0", "First", 0);
			SoapFolder second = connector.CreateFolder("0", "Second", 0);
			long id;
			using (MemoryStream content = new MemoryStream(new byte[] { 1, 2, 3, 4, 5 }))
			{
				BoxNetFileUploader uploader = new BoxNetFileUploader(connector, content, "note.txt", UploadMode.Upload, first.FolderId, false);
				uploader.UploadPhotoAndWait();
				id = uploader.UploadedFileId;
			}

			Assert.True(connector.Rename("file", id, "renamed.txt"));
			Assert.True(connector.Move("file", id, long.Parse(second.FolderId)));
			Assert.True(connector.SetDescription("file", id.ToString(), "kept"));
			FileInformation info = connector.GetFileInfo(id);
			Assert.Equal(new object[] { "renamed.txt", long.Parse(second.FolderId), 5L, "kept" }, new object[] { info.FileName, info.FolderId, info.Size, info.Description });
			Assert.True(File.Exists(Path.Combine(standIn.Store, "boxnet", login, "Second", "renamed.txt")));

			Assert.False(string.IsNullOrEmpty(connector.PublicShare("file", id, null, "look", new[] { "friend@example.org" })));
			Assert.True(connector.GetFileInfo(id).Shared);
			Assert.True(connector.PublicUnshare("file", id));
			BoxNetException notShared = Assert.Throws<BoxNetException>(() => connector.PublicUnshare("file", id));
			Assert.Equal("e_unshare_not_shared", notShared.RawMessage);
			Assert.False(string.IsNullOrEmpty(notShared.Message));

			Assert.True(connector.AddToTag(new[] { "sea", "sun" }, "file", id));
			Assert.Equal(new[] { "sea", "sun" }, connector.ExportTags(null).Select(t => t.Name).OrderBy(n => n));

			Assert.True(connector.Delete("folder", second.FolderId));
			Assert.Equal("e_get_file_info_wrong_file", Assert.Throws<BoxNetException>(() => connector.GetFileInfo(id)).RawMessage);
			Assert.Equal("First", connector.GetAccountTree(0, new[] { "onelevel" }).Root.Folders.Single().Name);

			Assert.True(connector.Logout());
			Assert.Equal("e_invalid_auth_token", Assert.Throws<BoxNetException>(() => connector.Logout()).RawMessage);
		}
	}
}
