using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Dranefen.General.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class ExceptionDialogTests
    {
        [Fact]
        public void ShowsTheDetailsAndSendsTheReportToTheServer()
        {
            Exception error;
            try { throw new InvalidOperationException("Disk on fire"); }
            catch (Exception e) { error = e; }

            // The details window lists the exception.
            using (ExceptionInformation details = new ExceptionInformation("log.txt", error))
                Assert.Contains("Disk on fire", details.ContainerPanel.Controls.OfType<TextBox>().Single().Text);

            // The report goes to the address of the ExceptionReportUrl setting: a server on this machine.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/reports/";
            Gui.SetAppSetting("ExceptionReportUrl", url);

            NameValueCollection received = null;
            using (HttpListener server = new HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                Thread serve = new Thread(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                        received = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                });
                serve.Start();

                using (ExceptionDialog dialog = new ExceptionDialog(true))
                {
                    dialog.Exception = error;
                    dialog.ProdcutId = 7;
                    dialog.UniqueID = "install-1";
                    bool sent = false;

                    Gui.WhileModal(() => dialog.ShowDialog(), () =>
                    {
                        if (!dialog.Visible || sent)
                            return sent;
                        Gui.Field<Dranefen.GUI.Button>(dialog, "btnRefresh").PerformClick();
                        sent = true;
                        return false;
                    });
                }
                Assert.True(serve.Join(10000));
            }
            Gui.SetAppSetting("ExceptionReportUrl", null);

            Assert.Equal("7", received["ProductId"]);
            Assert.Equal("install-1", received["UniqueId"]);
            Assert.Equal(typeof(InvalidOperationException).FullName, received["ExceptionType"]);
            Assert.Equal("Disk on fire", received["Message"]);
        }
    }
}
