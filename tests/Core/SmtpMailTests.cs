using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using Dranefen.General.Mail;
using netDumbster.smtp;
using Xunit;

namespace Dranefen.Tests
{
    public class SmtpMailTests
    {
        private static SmtpAccount Account(int port)
        {
            return new SmtpAccount("Test", new SmtpEmail("me@example.com", "Me"), new SmtpServer("127.0.0.1", port, false), new SmtpCredentials("me", "secret", null));
        }

        [Fact]
        public void SendsMessageWithImageAttachment()
        {
            using (SimpleSmtpServer server = SimpleSmtpServer.Start())
            {
                MemoryStream image = new MemoryStream();
                using (Bitmap bitmap = new Bitmap(8, 8))
                    bitmap.Save(image, ImageFormat.Png);
                image.Position = 0;
                MailMessage message = new MailMessage { Subject = "Photo", Body = "See attached." };
                message.To.Add("you@example.com");
                Attachment attachment = new Attachment(image, "photo.png", "image/png");
                // netDumbster needs a Content-ID on each part, which Mono's client writes only when set.
                attachment.ContentId = "photo";
                message.Attachments.Add(attachment);

                SmtpMailComposer composer = new SmtpMailComposer(Account(server.Configuration.Port));
                Exception failure = null;
                bool completed = false;
                composer.SendFailed += delegate(object s, SmtpMailFailedEventArgs e) { failure = e.Error; };
                composer.SendCompleted += delegate { completed = true; };
                composer.Send(message, true);

                Assert.Null(failure);
                Assert.True(completed);
                Assert.Equal(1, server.ReceivedEmailCount);
                SmtpMessage received = server.ReceivedEmail[0];
                Assert.Equal("Photo", received.Subject);
                Assert.Equal("me@example.com", received.FromAddress.Address);
                Assert.Contains("photo.png", received.Data);

                // A waiting send from a thread whose context is busy waiting (a UI thread's)
                // still ends.
                MailMessage second = new MailMessage { Subject = "Again", Body = "Text." };
                second.To.Add("you@example.com");
                Task send = Task.Run(delegate
                {
                    SynchronizationContext.SetSynchronizationContext(new HeldContext());
                    composer.Send(second, true);
                });
                Assert.True(send.Wait(20000));
                Assert.Equal(2, server.ReceivedEmailCount);
            }
        }

        // Keeps what is posted to it, as a thread blocked in a wait does.
        private sealed class HeldContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) { }
        }

        [Fact]
        public void AccountsAddressesAndProvidersSaveAndLoad()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                SmtpSettings settings = new SmtpSettings();
                settings.Accounts.Add(Account(587));
                foreach (bool encrypted in new bool[] { false, true })
                {
                    string file = Path.Combine(folder, "accounts" + encrypted);
                    settings.Save(file, encrypted);
                    Assert.Equal(!encrypted, File.ReadAllText(file).Contains("secret"));
                    SmtpAccount loaded = SmtpSettings.Load(file, encrypted).Accounts["Test"];
                    Assert.Equal("me@example.com", loaded.Email.Address);
                    Assert.Equal("127.0.0.1:587", loaded.Server.ToString());
                    Assert.Equal("secret", loaded.Credentials.Password);
                }

                TypedAddresses addresses = new TypedAddresses();
                addresses.Add("you@example.com");
                addresses.Save(Path.Combine(folder, "typed"));
                Assert.Equal("you@example.com", TypedAddresses.Load(Path.Combine(folder, "typed"))[0]);

                SmtpProviders providers = new SmtpProviders();
                providers.Providers.Add(new SmtpProvider("Mail", "DE", new SmtpServer("smtp.example.org", 465, true)));
                providers.Save(Path.Combine(folder, "providers.xml"));
                Assert.True(SmtpProviders.Load(Path.Combine(folder, "providers.xml")).Providers["Mail"].Configuration.UseSSL);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
