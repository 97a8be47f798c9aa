using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dranefen.General.Web;

namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// Collects anonymous usage events in the global configuration and reports them to the
    /// services server ({ServicesBaseUrl}/UsageStatistics.aspx). Nothing is recorded or sent while
    /// the user has turned SendAnonymousUsageData off.
    /// </summary>
    /// <remarks>
    /// The configuration keeps the unsent events in UsageInformationEvents, one record per event
    /// separated by ';': <c>process,yyyyMMddHHmmss (UTC),group,feature,action[,name=value]...</c>
    /// with names and values URL-escaped, and the processes that recorded them in
    /// UsageInformationProcesses as <c>process,yyyyMMddHHmmss</c> records. A report posts both
    /// with the user's UniqueID; events the server accepted are removed.
    /// </remarks>
    public static class UsageStatisticsManager
    {
        private static readonly object syncRoot = new object();
        private static readonly string uniqueProcessID = Guid.NewGuid().ToString("N");
        private static readonly DateTime processStarted = DateTime.UtcNow;
        private static bool processRecorded;

        /// <summary>The number that identifies this product to the services server.</summary>
        public static int ProductID
        {
            get { return 1; }
        }

        /// <summary>Identifies the running process; it ties together the events it records.</summary>
        public static string UniqueProcessID
        {
            get { return uniqueProcessID; }
        }

        private static string ReportUrl
        {
            get { return MainApplication.ServicesBaseUrl + "/UsageStatistics.aspx"; }
        }

        /// <summary>
        /// Records one event. The three numbers name it: the program area, the feature in it and
        /// what happened (e.g. 0, 0, 5 for an error shown to the user).
        /// </summary>
        public static void AddUsageInformation(int group, int feature, int action, params UsageParameter[] parameters)
        {
            GlobalConfiguration configuration = MainApplication.Configuration;
            if (!configuration.SendAnonymousUsageData)
                return;

            StringBuilder record = new StringBuilder();
            record.AppendFormat(CultureInfo.InvariantCulture, "{0},{1:yyyyMMddHHmmss},{2},{3},{4}", uniqueProcessID, DateTime.UtcNow, group, feature, action);
            if (parameters != null)
            {
                foreach (UsageParameter parameter in parameters)
                {
                    record.AppendFormat(",{0}={1}", Escape(parameter.Name), Escape(parameter.Value));
                }
            }

            lock (syncRoot)
            {
                if (!processRecorded)
                {
                    configuration.UsageInformationProcesses = Append(configuration.UsageInformationProcesses, string.Format(CultureInfo.InvariantCulture, "{0},{1:yyyyMMddHHmmss}", uniqueProcessID, processStarted));
                    processRecorded = true;
                }
                configuration.UsageInformationEvents = Append(configuration.UsageInformationEvents, record.ToString());
            }
        }

        /// <summary>Reports the recorded events in the background.</summary>
        public static void SendUsageInformation()
        {
            SendUsageInformation(false);
        }

        /// <summary>
        /// Reports the recorded events; with wait set the call returns only when the server has
        /// answered (used before the program ends).
        /// </summary>
        public static void SendUsageInformation(bool wait)
        {
            GlobalConfiguration configuration = MainApplication.Configuration;
            if (!configuration.SendAnonymousUsageData)
                return;

            string events;
            string processes;
            lock (syncRoot)
            {
                events = configuration.UsageInformationEvents;
                processes = configuration.UsageInformationProcesses;
            }
            if (string.IsNullOrEmpty(events))
                return;

            WebDataPoster poster = new WebDataPoster(ReportUrl);
            poster.AddParameter("UniqueID", configuration.UniqueID);
            poster.AddParameter("ProductID", ProductID.ToString(CultureInfo.InvariantCulture));
            poster.AddParameter("Version", Application.ProductVersion);
            poster.AddParameter("ReportedSince", configuration.DateToReportUsage);
            poster.AddParameter("Processes", processes);
            poster.AddParameter("Events", events);
            poster.GotResponse += delegate(object sender, WebDataPoster.ResponseEventArgs e)
            {
                if (IsAccepted(e.Response))
                    RemoveReported(configuration, events, processes);
            };
            // A failed report keeps the events for the next one.
            poster.Error += delegate(object sender, WebDataPoster.ExceptionEventArgs e) { };

            if (wait)
                poster.Send();
            else
                poster.BeginSend();
        }

        /// <summary>Forgets every recorded event.</summary>
        public static void ClearUsageInformation()
        {
            GlobalConfiguration configuration = MainApplication.Configuration;
            lock (syncRoot)
            {
                configuration.UsageInformationEvents = string.Empty;
                configuration.UsageInformationProcesses = string.Empty;
                configuration.DateToReportUsage = DateTime.Now.ToShortDateString();
                processRecorded = false;
            }
        }

        /// <summary>True when the reply parses and no event in it failed.</summary>
        private static bool IsAccepted(string response)
        {
            if (string.IsNullOrEmpty(response))
                return false;
            StatisticsResult result;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(StatisticsResult));
                using (StringReader reader = new StringReader(response))
                {
                    result = serializer.Deserialize(reader) as StatisticsResult;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            if (result == null || result.Responses == null)
                return false;
            foreach (StaisticsResponseBase item in result.Responses)
            {
                if (item.Status == StaisticsResponseStatus.Failed)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removes what was sent; events recorded while the report was on its way stay.
        /// </summary>
        private static void RemoveReported(GlobalConfiguration configuration, string events, string processes)
        {
            lock (syncRoot)
            {
                configuration.UsageInformationEvents = RemovePrefix(configuration.UsageInformationEvents, events);
                configuration.UsageInformationProcesses = RemovePrefix(configuration.UsageInformationProcesses, processes);
                configuration.DateToReportUsage = DateTime.Now.ToShortDateString();
                // This process is listed again with its next event.
                processRecorded = false;
            }
        }

        private static string RemovePrefix(string current, string sent)
        {
            if (string.IsNullOrEmpty(sent) || current == null || !current.StartsWith(sent, StringComparison.Ordinal))
                return current;
            return current.Substring(sent.Length).TrimStart(';');
        }

        private static string Append(string list, string record)
        {
            return string.IsNullOrEmpty(list) ? record : list + ";" + record;
        }

        private static string Escape(string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }
    }
}
