using System;
using System.Configuration;
using System.Globalization;
using Dranefen.General.Web;

namespace Dranefen.General.IO
{
    /// <summary>
    /// Sends one exception report (the exception's type, message, full text and the sending
    /// machine's details) to the exception report address as a web form post. The address is the
    /// appSettings entry "ExceptionReportUrl"; the code names no address of its own.
    /// </summary>
    public class ExceptionReporter
    {
        public const string UrlSettingName = "ExceptionReportUrl";

        private readonly Exception exception;
        private readonly int productId;
        private readonly string uniqueId;
        private readonly string uniqueProcessId;

        public ExceptionReporter(Exception exception, int productId, string uniqueId, string uniqueProcessId)
        {
            this.exception = exception;
            this.productId = productId;
            this.uniqueId = uniqueId;
            this.uniqueProcessId = uniqueProcessId;
        }

        /// <summary>
        /// Posts the report and waits for the answer; throws when it cannot be delivered.
        /// </summary>
        public void Send()
        {
            string url = ConfigurationManager.AppSettings[UrlSettingName];
            if (string.IsNullOrEmpty(url))
                throw new InvalidOperationException("No exception report address is set (appSettings \"" + UrlSettingName + "\").");

            WebDataPoster poster = new WebDataPoster(url, 60000);
            poster.AddParameter("ProductId", productId.ToString(CultureInfo.InvariantCulture));
            poster.AddParameter("UniqueId", uniqueId ?? string.Empty);
            poster.AddParameter("UniqueProcessId", uniqueProcessId ?? string.Empty);
            poster.AddParameter("ExceptionType", exception != null ? exception.GetType().FullName : string.Empty);
            poster.AddParameter("Message", exception != null ? exception.Message : string.Empty);
            poster.AddParameter("Details", exception != null ? exception.ToString() : string.Empty);
            poster.AddParameter("OSVersion", Environment.OSVersion.VersionString);
            poster.AddParameter("CLRVersion", Environment.Version.ToString());
            poster.AddParameter("Time", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));

            Exception failure = null;
            poster.Error += delegate(object sender, WebDataPoster.ExceptionEventArgs e) { failure = e.Exception; };
            poster.Send();
            if (failure != null)
                throw failure;
        }
    }
}
