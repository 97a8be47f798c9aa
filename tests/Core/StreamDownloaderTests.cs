using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dranefen.General.Networking;
using Xunit;

namespace Dranefen.Tests
{
    public class StreamDownloaderTests : IDisposable
    {
        private const int Size = 256 * 1024;
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        // Set when the client broke off a "/slow" response before its end.
        private readonly ManualResetEvent brokenOff = new ManualResetEvent(false);

        // Serves Size bytes (byte i = i % 251) in 8 KB pieces; "/slow" pauses between pieces.
        public StreamDownloaderTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        bool slow = context.Request.Url.AbsolutePath == "/slow";
                        byte[] data = new byte[Size];
                        for (int i = 0; i < Size; i++) data[i] = (byte)(i % 251);
                        context.Response.ContentLength64 = Size;
                        try
                        {
                            for (int offset = 0; offset < Size; offset += 8192)
                            {
                                context.Response.OutputStream.Write(data, offset, 8192);
                                if (slow) Thread.Sleep(50);
                            }
                            context.Response.Close();
                        }
                        catch (Exception) { brokenOff.Set(); }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void DownloadsWithProgress()
        {
            StreamDownloader downloader = new StreamDownloader(url + "file");
            long lastProgress = -1;
            ManualResetEvent finished = new ManualResetEvent(false);
            downloader.DownloadProgress += delegate(object s, TransferProgressEventArgs e) { lastProgress = e.CurrentByte; Assert.Equal(Size, e.TotalBytes); };
            downloader.DownloadFinished += delegate { finished.Set(); };
            downloader.BeginDownloadAndWait();

            Assert.True(finished.WaitOne(5000));
            Assert.True(lastProgress > 0);
            byte[] data = ((System.IO.MemoryStream)downloader.DownloadedStream).ToArray();
            Assert.Equal(Size, data.Length);
            Assert.Equal((byte)(1000 % 251), data[1000]);
        }

        [Fact]
        public void AbortStopsTheDownload()
        {
            StreamDownloader downloader = new StreamDownloader(url + "slow");
            ManualResetEvent aborted = new ManualResetEvent(false);
            downloader.DownloadProgress += delegate { downloader.BeginAbort(); };
            downloader.DownloadAborted += delegate { aborted.Set(); };
            downloader.BeginDownload();

            Assert.True(aborted.WaitOne(10000));
            Assert.True(downloader.Aborted);
            Assert.Null(downloader.DownloadedStream);
            Assert.False(downloader.IsDownloading);
            // The connection is closed, so the server can't finish sending.
            Assert.True(brokenOff.WaitOne(5000));

            // A URL that can't be requested fails at once and leaves the downloader free.
            downloader = new StreamDownloader("http://[bad");
            Assert.ThrowsAny<UriFormatException>(() => downloader.BeginDownload());
            Assert.False(downloader.IsDownloading);
        }
    }
}
