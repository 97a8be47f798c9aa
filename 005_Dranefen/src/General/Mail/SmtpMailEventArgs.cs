/*
 * Holds the account and message that a mail send concerns, set once in the constructor and exposed
 * through read-only properties. The composer raises it for started, completed and cancelled sends.
 */
using System;
using System.Net.Mail;

namespace Dranefen.General.Mail
{
    public class SmtpMailEventArgs : EventArgs
    {
        #region Public Constructors

        public SmtpMailEventArgs(SmtpAccount account, MailMessage message)
        {
            this.account = account;
            this.message = message;
        }

        #endregion

        #region Public Properties

        public SmtpAccount Account
        {
            get { return account; }
        }

        public MailMessage Message
        {
            get { return message; }
        }

        #endregion

        #region Private Fields

        private SmtpAccount account;
        private MailMessage message;

        #endregion
    }
}
