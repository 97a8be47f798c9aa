using System.Net.Mail;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// User state of one SmtpClient.SendAsync call: the account and message being sent.
    /// </summary>
    public class SmtpMessageState
    {
        private SmtpAccount _account;
        private MailMessage _message;
        private bool _wait;

        public SmtpMessageState(SmtpAccount account, MailMessage message, bool wait)
        {
            _account = account;
            _message = message;
            _wait = wait;
        }

        public SmtpAccount Account { get { return _account; } }

        public MailMessage Message { get { return _message; } }

        public bool Wait { get { return _wait; } }
    }
}
