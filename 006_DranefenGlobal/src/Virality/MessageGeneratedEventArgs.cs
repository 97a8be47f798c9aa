using System;

namespace Dranefen.Global.Virality
{
    /// <summary>
    /// The subject and body that the message generator service made for a recommendation mail.
    /// </summary>
    public class MessageGeneratedEventArgs : EventArgs
    {
        private readonly string subject;
        private readonly string body;

        public MessageGeneratedEventArgs(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        public string Subject
        {
            get { return subject; }
        }

        public string Body
        {
            get { return body; }
        }
    }
}
