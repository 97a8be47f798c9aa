using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

namespace Dranefen.Tests
{
    /// <summary>
    /// Starts the stand-in web server (stubs/, built with the solution) on a free port and points
    /// the program's services address (appSettings ServicesBaseUrl) at it. Its update service
    /// serves the files the tests publish under <see cref="Folder"/>.
    /// </summary>
    public sealed class UpdateStandIn : IDisposable
    {
        private readonly Process process;
        public readonly string Store = Path.Combine(Path.GetTempPath(), "update-standin-" + Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl;

        public UpdateStandIn()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UpdateStandIn).Assembly.Location), "../../../../stubs/bin/Debug/net48/Stubs.exe"));
            bool mono = Type.GetType("Mono.Runtime") != null;
            string arguments = port + " \"" + Store + "\"";
            ProcessStartInfo start = mono ? new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) : new ProcessStartInfo(exe, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            process.BeginOutputReadLine();
            for (int i = 0; i < 100 && !Listening(port); i++)
                Thread.Sleep(100);

            BaseUrl = "http://127.0.0.1:" + port + "/app";
            AppSettingsOverride.Set("ServicesBaseUrl", BaseUrl);
        }

        private static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>The update server's folder of the files it serves under /app/UpdateFiles/.</summary>
        public string Folder
        {
            get { return Path.Combine(Store, "updates"); }
        }

        /// <summary>Puts a file on the update server and returns its URL.</summary>
        public string Publish(string relativePath, byte[] content)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return BaseUrl + "/UpdateFiles/" + relativePath;
        }

        public static string MD5(byte[] content)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(content)).Replace("-", "").ToLowerInvariant();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit(5000);
            try { Directory.Delete(Store, true); } catch (IOException) { }
        }
    }
}
