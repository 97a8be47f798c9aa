using System;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// Carries the SMTP provider the user picked from the provider lookup.
    /// </summary>
    public class SmtpProviderEventArgs : EventArgs
    {
        private readonly SmtpProvider provider;

        public SmtpProviderEventArgs(SmtpProvider provider)
        {
            this.provider = provider;
        }

        public SmtpProvider Provider
        {
            get { return this.provider; }
        }
    }
}
