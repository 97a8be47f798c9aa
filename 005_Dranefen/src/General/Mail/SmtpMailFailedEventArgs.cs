/*
 * Adds the exception that made a send fail to the send event data. The composer builds it from the
 * SMTP client's completion error and raises it through SendFailed.
 */
using System;
using System.Net.Mail;

namespace Dranefen.General.Mail
{
    public class SmtpMailFailedEventArgs : SmtpMailEventArgs
    {
        #region Public Constructors

        public SmtpMailFailedEventArgs(SmtpAccount account, MailMessage message, Exception error)
            : base(account, message)
        {
            this.error = error;
        }

        #endregion

        #region Public Properties

        public Exception Error
        {
            get { return error; }
        }

        #endregion

        #region Private Fields

        private Exception error;

        #endregion
    }
}
