using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Compression;
using Dranefen.Update;
using Microsoft.Win32;
using Xunit;

namespace Dranefen.Tests
{
    /// <summary>
    /// UpdateManager applying an update session to an application folder, with the update's files
    /// on the stand-in update server.
    /// </summary>
    public class UpdateManagerTests : IClassFixture<UpdateStandIn>, IDisposable
    {
        const string Product = "Manager Test Product";
        readonly UpdateStandIn standIn;
        readonly string app = Path.Combine(Path.GetTempPath(), "update-app-" + Guid.NewGuid().ToString("N"));
        readonly string registryKey = @"Software\Dranefen Update Tests\" + Guid.NewGuid().ToString("N");
        readonly string loaderUpdater = Path.Combine(Application.StartupPath, "LoaderUpdater.exe");
        readonly bool ownLoaderUpdater;

        public UpdateManagerTests(UpdateStandIn standIn)
        {
            this.standIn = standIn;
            Directory.CreateDirectory(app);
            // Run refuses to start unless the program's LoaderUpdater.exe is installed beside it.
            ownLoaderUpdater = !File.Exists(loaderUpdater);
            if (ownLoaderUpdater)
                File.WriteAllBytes(loaderUpdater, new byte[0]);
        }

        public void Dispose()
        {
            if (ownLoaderUpdater)
                File.Delete(loaderUpdater);
            Directory.Delete(app, true);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey, true))
                if (key != null)
                    key.Flush();
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Dranefen Update Tests", false);
        }

        // A file of the installed version, as it is on disk.
        VersionFile Installed(string name, string content)
        {
            File.WriteAllText(Path.Combine(app, name), content);
            return new VersionFile("%APPLICATION_FOLDER%", "", false, CompressionMethod.GZip, name, content.Length,
                UpdateStandIn.MD5(Encoding.UTF8.GetBytes(content)), SerializableVersion.Empty, DateTime.MinValue);
        }

        // A file of the new version, published on the update server (gzipped when compressed).
        VersionFile Published(string localPath, string name, string content, string md5, bool compressed)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            byte[] served = bytes;
            if (compressed)
            {
                MemoryStream packed = new MemoryStream();
                using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress))
                    gzip.Write(bytes, 0, bytes.Length);
                served = packed.ToArray();
            }
            standIn.Publish("ManagerTestProduct/files/2.0/" + name, served);
            return new VersionFile(localPath, "files/2.0", compressed, CompressionMethod.GZip, name, bytes.Length,
                md5 ?? UpdateStandIn.MD5(bytes), new SerializableVersion("2.0.0.0"), DateTime.Now);
        }

        UpdateManager Manager(ProductVersion current, ProductVersion target)
        {
            UpdateSession session = new UpdateSession(current, target, new ApplicationLocations(app, Path.Combine(app, "Program.exe")), Path.Combine(app, "config"));
            UpdateServerDetails server = new UpdateServerDetails(standIn.BaseUrl, Cryptography.StringToSecureString("updates"), Cryptography.StringToSecureString("secret"), "UpdateFiles");
            return new UpdateManager(session, server, false);
        }

        static ExternalCommand Shell(string script)
        {
            return new ExternalCommand(script, "/bin/sh", "-c \"" + script + "\"", true, 10000);
        }

        [Fact]
        public void AppliesFilesRegistryAndCommands()
        {
            ProductVersion current = new ProductVersion(Product, new SerializableVersion("1.0.0.0"));
            current.Content.Files = new[] { Installed("a.dll", "old a"), Installed("gone.dll", "old") };
            ProductVersion target = new ProductVersion(Product, new SerializableVersion("2.0.0.0"));
            target.Content.Files = new[]
            {
                Published("%APPLICATION_FOLDER%", "a.dll", "new a", null, false),
                Published("%CONFIGURATION_FOLDER%", "data.bin", "new data", null, true)
            };
            target.Content.Registry = new[] { new VersionRegistryValue(RegistryHive.CurrentUser, registryKey, "Version", RegistryValueKind.String, "2.0") };
            target.PreprocessCommands = new[] { Shell("echo pre > '" + app + "/pre.txt'") };
            target.PostprocessCommands = new[] { Shell("cat '" + app + "/a.dll' > '" + app + "/post.txt'") };

            UpdateManager manager = Manager(current, target);
            bool completed = false;
            manager.AddCompleted(delegate { completed = true; });
            manager.Run();

            Assert.True(completed);
            Assert.Equal("new a", File.ReadAllText(Path.Combine(app, "a.dll")));
            Assert.Equal("new data", File.ReadAllText(Path.Combine(app, "config", "data.bin")));
            Assert.False(File.Exists(Path.Combine(app, "gone.dll")));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
                Assert.Equal("2.0", key.GetValue("Version"));
            Assert.Equal("pre", File.ReadAllText(Path.Combine(app, "pre.txt")).Trim());
            Assert.Equal("new a", File.ReadAllText(Path.Combine(app, "post.txt")));
        }

        [Fact]
        public void RollsBackWhenADownloadDoesNotMatchItsHash()
        {
            ProductVersion current = new ProductVersion(Product, new SerializableVersion("1.0.0.0"));
            current.Content.Files = new[] { Installed("a.dll", "old a") };
            ProductVersion target = new ProductVersion(Product, new SerializableVersion("2.0.0.0"));
            target.Content.Files = new[]
            {
                Published("%APPLICATION_FOLDER%", "a.dll", "new a", null, false),
                Published("%APPLICATION_FOLDER%", "b.dll", "new b", UpdateStandIn.MD5(Encoding.UTF8.GetBytes("other")), false)
            };

            UpdateManager manager = Manager(current, target);
            Exception failure = null;
            int restored = 0, total = 0;
            manager.AddFailed(delegate(object sender, ProgressFailedEventArgs e) { failure = e.Exception; });
            manager.AddRollbackProgressed(delegate(object sender, ProgressEventArgs e) { restored = e.CompletedItems; total = e.TotalItems; });
            manager.Run();

            Assert.NotNull(failure);
            Assert.Equal("old a", File.ReadAllText(Path.Combine(app, "a.dll")));
            Assert.False(File.Exists(Path.Combine(app, "b.dll")));
            Assert.Equal(2, restored);
            Assert.Equal(2, total);
        }
    }
}
