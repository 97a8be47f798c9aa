using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Global;
using Dranefen.Global.Licensing;
using Dranefen.Global.Recommendation;
using Dranefen.Global.UsageStatistics;
using Dranefen.Global.Virality;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Dranefen.Tests
{
	/// <summary>
	/// Registration, recommendation and sharing (006), driven through their forms. The stand-in web
	/// server (started by BoxNetStandIn) answers the licence activation, the message generator and
	/// the recommendation handler; its licence activation always refuses.
	/// </summary>
	public class LicensingTests : IClassFixture<BoxNetStandIn>
	{
		private readonly BoxNetStandIn standIn;
		private readonly ProductData product = new ProductData("Visions Test " + Guid.NewGuid().ToString("N"), "1.0");

		public LicensingTests(BoxNetStandIn standIn)
		{
			this.standIn = standIn;
			string services = standIn.Url.Replace("/boxnet/", "/app");
			AppSettingsOverride.Set("ServicesBaseUrl", services);
			AppSettingsOverride.Set("RecommendationHandlerUrl", services + "/WebComputing/RecommendationHandler.aspx");
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static object Invoke(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		/// <summary>Runs act; the message boxes that open meanwhile are closed and their texts returned.</summary>
		private static List<string> Messages(Action act)
		{
			List<string> texts = new List<string>();
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "CustomMessageBox").ToList())
					{
						texts.Add(Find<Label>(box, "messageLabel").Text);
						box.Close();
					}
				};
				timer.Start();
				act();
			}
			return texts;
		}

		/// <summary>
		/// The install keys that MainApplication.GetActiveVersionKey reads, with the install time in
		/// the installer's "hashes" form (each character shifted up by '1', fields at fixed places).
		/// </summary>
		private static void Install(DateTime time)
		{
			string name = MainApplication.ProductName.Replace("Dranefen Photo Visions ", string.Empty);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Dranefen Solutions\Dranefen Photo Visions " + name))
				key.SetValue("ActiveVersion", "1.0");
			char[] plain = new string('0', 51).ToCharArray();
			foreach (var field in new[] { Tuple.Create(8, "dd"), Tuple.Create(13, "MM"), Tuple.Create(20, "yyyy"), Tuple.Create(30, "HH"), Tuple.Create(39, "mm"), Tuple.Create(49, "ss") })
				time.ToString(field.Item2).CopyTo(0, plain, field.Item1, field.Item2.Length);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(string.Format(@"Software\Dranefen Solutions\{0}\1.0\InstalledVersions", name)))
				key.SetValue("hashes", new string(plain.Select(c => (char)(c + '1')).ToArray()));
		}

		[Fact]
		public void RegistrationRefusesAMadeUpSerialAndTheTrialCountsFromTheInstallDate()
		{
			Install(DateTime.Now.AddDays(-3));
			Dranefen.Global.GlobalConfiguration saved = MainApplication.Configuration;
			Dranefen.Global.GlobalConfiguration config = new Dranefen.Global.GlobalConfiguration();
			// forget the install date cached by earlier runs, so it is read from the install keys
			((Parameters)typeof(Configuration).GetProperty("Parameters", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(config)).SetParameter("InstallationDate", string.Empty);
			MainApplication.Configuration = config;
			LicensingController controller = new LicensingController(product);
			try
			{
				using (RegistrationForm form = new RegistrationForm(product, controller))
				{
					form.Show();
					Assert.Equal("Trial", Find<Dranefen.GUI.Button>(form, "m_CancelButton").Text);
					Assert.Contains("11 days left", Find<LinkLabel>(form, "m_OpenUrlLink").Text);

					Find<TextBox>(form, "m_ClientFirstNameTextBox").Text = "Ann";
					Find<TextBox>(form, "m_ClientLastNameTextBox").Text = "Lee";
					Find<TextBox>(form, "m_ClientEmailTextbox").Text = "ann@example.org";
					Find<TextBox>(form, "m_SerialKeyTextbox").Text = "1234-5678-9ABC-DEF0";
					string shown = Assert.Single(Messages(() => Find<Dranefen.GUI.Button>(form, "m_ActivateButton").PerformClick()));
					Assert.Contains("The serial key is not valid", shown);
				}
				Assert.Null(controller.License);
				Assert.False(File.Exists(controller.LicenseFile));
				Assert.Throws<LicenseException>(() => controller.Validate());
			}
			finally
			{
				MainApplication.Configuration = saved;
			}
		}

		[Fact]
		public void ALicenceFileIsReadBackFromItsEncryptionAndTheActivationServerRefusesIt()
		{
			LicensingController controller = new LicensingController(product);
			// the licence the registration form builds for a customer, stored as ActivateLicense stores it
			SerialBasedLicense license = new SerialBasedLicense(product, new ClientData("Ann", "Lee", "ann@example.org"), new HardwareLockData());
			SecureString key = (SecureString)typeof(LicensingController).GetField("FLicenseKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			using (Stream xml = (Stream)Invoke(license, "ToStream"))
				Cryptography.EncryptStream(xml, controller.LicenseFile, key);
			try
			{
				Assert.DoesNotContain("ann@example.org", Encoding.UTF8.GetString(File.ReadAllBytes(controller.LicenseFile)));

				LicenseException refused = Assert.Throws<LicenseException>(() => controller.Validate());
				Assert.IsType<LicenseNotValidatedException>(refused.InnerException);
				Assert.Null(controller.License);
				// the licence read back from the file reached the activation server, which refused it
				string request = File.ReadAllLines(Path.Combine(standIn.Store, "license", "requests.log")).Single(l => l.StartsWith(product.Name + "\t"));
				Assert.Contains("\tann@example.org\t", request);
				Assert.EndsWith("\tThis server activates no license.", request);
			}
			finally
			{
				File.Delete(controller.LicenseFile);
			}
		}

		[Fact]
		public void RecommendationFormGeneratesTheMessageAndSendsItToTheRecipients()
		{
			MessageGeneratedEventArgs generated = null;
			using (RecommendationForm form = new RecommendationForm())
			{
				form.Show();
				Find<TextBox>(form, "txtRecommenderName").Text = "Ann Lee";
				Find<TextBox>(form, "txtRecommenderEmail").Text = "ann@example.org";
				Find<TextBox>(form, "txtMessage").Text = "Look at this one.";
				((MessageGenerator)form.GetType().GetField("messageGen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).MessageGenerated += (s, e) => generated = e;
				// "generate offer"; the mail compose window it opens is MAPI, which only Windows has
				Invoke(Find<LinkLabel>(form, "linkLabel1"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Assert.Equal("Ann Lee recommends a photo editor to you", generated.Subject);
			Assert.Contains("Ann Lee (ann@example.org) uses this photo editor", generated.Body);
			Assert.Contains("Look at this one.", generated.Body);

			using (RecommendationForm form = new RecommendationForm())
			{
				form.Show();
				Find<TextBox>(form, "txtRecommenderName").Text = "Ann Lee";
				Find<TextBox>(form, "recipientAddress0").Text = "bob@example.org; not-an-address";
				Dranefen.GUI.Button send = Find<Dranefen.GUI.Button>(form, "btnSend");
				Assert.Contains("Not a valid e-mail address: not-an-address", Assert.Single(Messages(send.PerformClick)));
				Assert.True(send.Enabled);

				Find<TextBox>(form, "recipientAddress0").Text = "bob@example.org; carol@example.org";
				Assert.Equal("Your recommendation has been sent.", Assert.Single(Messages(send.PerformClick)));
			}
			string[] recorded = File.ReadAllLines(Path.Combine(standIn.Store, "recommendations", "recommendations.log"));
			Assert.Equal(new[] { "bob@example.org", "bob@example.org", "carol@example.org" }, recorded.Select(l => l.Split('\t')[2]));

			// a sender name with an ampersand reaches the server as typed
			Recommender recommender = new Recommender();
			bool sent = false;
			recommender.RecommendationSent += (s, e) => sent = true;
			recommender.Send("Ann & Bob Lee", "ann@example.org", new[] { "dave@example.org" }, null, true);
			Assert.True(sent);
			Assert.Equal("Ann & Bob Lee\tann@example.org\tdave@example.org", File.ReadAllLines(Path.Combine(standIn.Store, "recommendations", "recommendations.log")).Last());
		}

		[Fact]
		public void TheSharerOpensOnCountedLaunchesAndSharesOnTheChosenNetwork()
		{
			string address = string.Format("http://visions.example/social?target=twitter&product={0}&version={1}&source=1", UsageStatisticsManager.ProductID, Application.ProductVersion);
			// Mono's shell launch first takes an address as a file under the working directory: a
			// script at exactly the expected address stands in for the browser and notes the launch.
			string browser = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N"));
			string page = Path.Combine(browser, address);
			Directory.CreateDirectory(Path.GetDirectoryName(page));
			File.WriteAllText(page, "#!/bin/sh\ntouch \"" + Path.Combine(browser, "opened") + "\"\n");
			Process.Start("chmod", "+x \"" + page + "\"").WaitForExit();

			Func<int> launch = () =>
			{
				int shown = 0;
				using (Timer timer = new Timer { Interval = 100 })
				{
					timer.Tick += delegate
					{
						foreach (VisionsSharerForm sharer in Application.OpenForms.OfType<VisionsSharerForm>().ToList())
						{
							shown++;
							Invoke(Find<PictureBox>(sharer, "twitterBox"), "OnClick", EventArgs.Empty);
							sharer.Close();
						}
					};
					timer.Start();
					MainApplication.NotifyLaunch(null);
				}
				return shown;
			};

			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = browser;
			try
			{
				MainApplication.Configuration.TotalApplicationLaunches = 2;
				Assert.Equal(1, launch());
				Assert.Equal(0, launch());
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
			}
			for (int i = 0; i < 50 && !File.Exists(Path.Combine(browser, "opened")); i++)
				Thread.Sleep(100);
			Assert.True(File.Exists(Path.Combine(browser, "opened")));
			Directory.Delete(browser, true);
		}
	}
}
