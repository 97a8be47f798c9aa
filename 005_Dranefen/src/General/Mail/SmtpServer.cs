/*
 * Holds a mail server's host, port and SSL flag as XML elements, created either by the serializer
 * or directly. ToString joins host and port, so host "mail" with port 25 gives "mail:25".
 */
using System;
using System.Xml.Serialization;
using System.Security;

namespace Dranefen.General.Mail
{
    [Serializable]
    public class SmtpServer
    {
        [XmlElement("host")] public string Host;
        [XmlElement("port")] public int Port;
        [XmlElement("ssl")] public bool UseSSL;

        public SmtpServer() { }

        public SmtpServer(string host, int port, bool useSSL)
        {
            Host = host;
            Port = port;
            UseSSL = useSSL;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Host, Port);
        }
    }
}
