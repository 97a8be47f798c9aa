using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dranefen.Global;
using Dranefen.Update;
using Microsoft.CSharp;
using Xunit;

namespace Dranefen.Tests
{
    /// <summary>
    /// The update check, the update wizard and its /standalone switch against the stand-in update
    /// server. The running program is the test runner: its product name and version
    /// (Application.ProductName, .ProductVersion) are the ones the code asks the server about.
    /// </summary>
    public class UpdateWizardTests : IClassFixture<UpdateStandIn>, IDisposable
    {
        readonly UpdateStandIn standIn;
        readonly string product = Application.ProductName.Replace(" ", string.Empty);
        readonly string running = new SerializableVersion(Application.ProductVersion).ToString();
        readonly List<Form> dialogs = new List<Form>();
        readonly System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer();
        Form keepOpen;
        // Windows that other tests left open are not this test's.
        readonly List<Form> earlier = Application.OpenForms.Cast<Form>().ToList();

        public UpdateWizardTests(UpdateStandIn standIn)
        {
            this.standIn = standIn;
            // Closes each window that opens, as the user would, and keeps it for the asserts.
            watcher.Interval = 100;
            watcher.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form != keepOpen && !dialogs.Contains(form) && !earlier.Contains(form))
                    {
                        dialogs.Add(form);
                        form.Close();
                    }
                }
            };
            watcher.Start();
        }

        public void Dispose()
        {
            watcher.Dispose();
        }

        static void Pump(Func<bool> done, int steps = 500)
        {
            for (int i = 0; i < steps && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        // The message of a message box (Dranefen.GUI.MsgBox shows it in a CustomMessageBox).
        static string Message(Form form)
        {
            PropertyInfo message = form.GetType().GetProperty("Message");
            return message == null ? form.Text : (string)message.GetValue(form);
        }

        ProductVersion Version(string version, ReleaseStage stage)
        {
            ProductVersion details = new ProductVersion(Application.ProductName, new SerializableVersion(version));
            details.Stage = stage;
            return details;
        }

        // Puts the versions' details on the server, named by four-part version, and lists them,
        // oldest first, as the releases.
        void Publish(params ProductVersion[] versions)
        {
            StringBuilder latest = new StringBuilder("<LatestUpdates>");
            foreach (ProductVersion version in versions)
            {
                MemoryStream xml = new MemoryStream();
                new XmlSerializer(typeof(ProductVersion)).Serialize(xml, version);
                SerializableVersion v = version.Version;
                string name = string.Join(".", v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
                standIn.Publish(Path.Combine(product, name), xml.ToArray());
                latest.AppendFormat("<ReleaseDetails><VersionNumber>{0}</VersionNumber><Stage>{1}</Stage></ReleaseDetails>", version.Version, version.Stage);
            }
            standIn.Publish(Path.Combine(product, "LatestUpdates.xml"), Encoding.UTF8.GetBytes(latest.Append("</LatestUpdates>").ToString()));
        }

        // Runs the automatic check for an owner window and returns the wizard it opened, if any.
        UpdateWizard Check(bool nonFinal)
        {
            MainApplication.Configuration.CheckForUpdates = true;
            MainApplication.Configuration.CheckForNonFinalVersions = nonFinal;
            MainApplication.Configuration.LastUpdateCheck = DateTime.MinValue;
            using (Form owner = new Form())
            {
                keepOpen = owner;
                owner.Show();
                UpdateUtils.CheckForUpdates(owner);
                Thread check = (Thread)typeof(UpdateUtils).GetField("_thread", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Pump(() => !check.IsAlive);
                Pump(() => dialogs.Count > 0, 100);
                Assert.Empty(dialogs.Where(d => !(d is UpdateWizard)).Select(Message));
                return dialogs.OfType<UpdateWizard>().SingleOrDefault();
            }
        }

        // A release may be listed with fewer than four version parts.
        [Theory]
        [InlineData(false, "1.0")]
        [InlineData(true, "2.0.0.0")]
        public void CheckOpensTheWizardOnTheNewestVersionOfTheStage(bool nonFinal, string expected)
        {
            Publish(Version(running, ReleaseStage.Final), Version("1.0", ReleaseStage.Final), Version("2.0.0.0", ReleaseStage.Beta));
            UpdateWizard wizard = Check(nonFinal);
            Assert.NotNull(wizard);
            Assert.Equal(expected, Field<ProductVersion>(wizard, "targetVersion").Version.ToString());
        }

        [Fact]
        public void CheckOpensNoWizardWithoutANewerVersion()
        {
            Publish(Version(running, ReleaseStage.Final));
            Assert.Null(Check(true));
        }

        // A small installer: writes the arguments it is started with to the file named last.
        string Installer()
        {
            string exe = Path.Combine(standIn.Store, "setup.exe");
            CompilerParameters options = new CompilerParameters();
            options.GenerateExecutable = true;
            options.OutputAssembly = exe;
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class Setup { static void Main(string[] a) { System.IO.File.WriteAllText(a[a.Length - 1], string.Join(\"|\", a)); } }");
            Assert.Empty(built.Errors);
            return exe;
        }

        // Shows the wizard from the running version to the target and moves on to the download.
        UpdateWizard DownloadWith(ProductVersion target)
        {
            target.Meta.Changes = new[] { new VersionChange(ChangeType.Fix, "Saves EXIF data"), new VersionChange(ChangeType.New, "Batch resize") };
            UpdateWizard wizard = UpdateUtils.GetUpdateWizardInstance(Version(running, ReleaseStage.Final), target, false);
            keepOpen = wizard;
            wizard.Show();
            ListView changes = Field<ListView>(wizard, "listView1");
            Pump(() => changes.Items.Count > 0);
            Assert.Equal(new[] { "Fix Saves EXIF data", "New Batch resize" },
                changes.Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.SubItems[1].Text));
            Field<Dranefen.GUI.Button>(wizard, "buttonNextFinish").PerformClick();
            Pump(() => dialogs.Count > 0);
            return wizard;
        }

        [Fact]
        public void WizardDownloadsTheInstallerChecksItAndStartsIt()
        {
            byte[] setup = File.ReadAllBytes(Installer());
            string output = Path.Combine(standIn.Store, "installed.txt");
            ProductVersion target = Version("3.0.0.0", ReleaseStage.Final);
            target.DirectDownloadUrl = standIn.Publish("Installers/setup-3.0.exe", setup);
            target.InstallerMD5Hash = UpdateStandIn.MD5(setup).ToUpperInvariant();
            target.InstallerArguments = "/quiet \"" + output + "\"";

            UpdateWizard wizard = DownloadWith(target);
            Pump(() => File.Exists(output));

            Assert.Equal(100, Field<Dranefen.GUI.ProgressBar>(wizard, "progressBar1").Value);
            Assert.Contains(Strings.Get(ES.SERVER_FILE_IS_OK), Message(dialogs.Single()));
            Assert.Equal(setup, File.ReadAllBytes(Path.Combine(MainApplication.Configuration.LocalConfigurationDirectory.FullName, "Update", "setup-3.0.exe")));
            Assert.Equal("/quiet|" + output, File.ReadAllText(output));
        }

        [Fact]
        public void WizardRefusesAnInstallerWithAnotherHash()
        {
            byte[] setup = File.ReadAllBytes(Installer());
            string output = Path.Combine(standIn.Store, "installed.txt");
            ProductVersion target = Version("3.0.0.0", ReleaseStage.Final);
            target.DirectDownloadUrl = standIn.Publish("Installers/setup-3.0.exe", setup);
            target.InstallerMD5Hash = UpdateStandIn.MD5(new byte[] { 1, 2, 3 });
            target.InstallerArguments = "/quiet \"" + output + "\"";

            UpdateWizard wizard = DownloadWith(target);
            Pump(() => wizard.IsDisposed, 100);

            Assert.Contains(Strings.Get(ES.SERVER_INVALID_FILECHECK), Message(dialogs.Single()));
            Assert.True(wizard.IsDisposed);
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void StandaloneSwitchRunsTheWizardOnTheNewestVersion()
        {
            // The stage the installer records for the running version (read from the registry
            // once and kept).
            typeof(MainApplication).GetField("appStage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "Beta");
            MainApplication.Configuration.CheckForNonFinalVersions = true;
            Publish(Version(running, ReleaseStage.Final), Version("1.0.0.0", ReleaseStage.Final), Version("2.0.0.0", ReleaseStage.Beta));
            // The user clicks Next on the intro page, which asks the server, and closes the wizard.
            watcher.Stop();
            UpdateWizard shown = null;
            ProductVersion found = null;
            using (System.Windows.Forms.Timer user = new System.Windows.Forms.Timer())
            {
                user.Interval = 100;
                user.Tick += delegate
                {
                    shown = Application.OpenForms.OfType<UpdateWizard>().FirstOrDefault() ?? shown;
                    if (shown == null || shown.IsDisposed)
                        return;
                    if ((found = Field<ProductVersion>(shown, "targetVersion")) == null)
                        Field<Dranefen.GUI.Button>(shown, "buttonNextFinish").PerformClick();
                    else
                        shown.Close();
                };
                user.Start();
                int i = 0;
                bool continueLoading = true;
                Assert.True(UpdateUtils.HandleCmdLineArgument(new[] { "/standalone" }, ref i, ref continueLoading));
                Assert.False(continueLoading);
            }
            Assert.Equal(" " + running + " Beta", Field<Label>(shown, "label19").Text);
            Assert.Equal("2.0.0.0", found.Version.ToString());
        }
    }
}
