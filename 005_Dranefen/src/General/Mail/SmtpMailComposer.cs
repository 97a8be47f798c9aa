/*
 * Sends one MailMessage at a time through an SmtpClient set up from an SmtpAccount, and reports
 * each send through four events. Send claims a busy flag under syncObject, raises SendStarted,
 * sets the sender and reply-to addresses, and starts SendAsync. The client's completion handler
 * clears the flag, raises one outcome event and signals sendDone. Send blocks on sendDone when
 * asked to wait.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Net;
using System.Net.Mail;

namespace Dranefen.General.Mail
{
    public class SmtpMailComposer
    {
        #region Private Fields

        public event EventHandler<SmtpMailEventArgs> SendStarted;
        public event EventHandler<SmtpMailEventArgs> SendCompleted;
        public event EventHandler<SmtpMailEventArgs> SendCancelled;
        public event EventHandler<SmtpMailFailedEventArgs> SendFailed;

        private object syncObject = new object();
        /// <summary>
        /// Guarded by syncObject: true from the moment Send claims the client until the completion
        /// handler runs.
        /// </summary>
        private bool isSending = false;
        /// <summary>
        /// Reset before each send and set by the completion handler; a Send with wait blocks on it.
        /// </summary>
        private ManualResetEvent sendDone = new ManualResetEvent(false);
        private SmtpClient smtpClient;
        private SmtpAccount account;

        #endregion

        #region Public Constructors

        public SmtpMailComposer(SmtpAccount account)
        {
            this.account = account;
            smtpClient = Initialize(account);
        }

        #endregion

        #region Event Handlers

        private void OnSendStarted(object sender, SmtpMailEventArgs e)
        {
            // Raising an event that has no subscribers does nothing.
            if (SendStarted != null)
                SendStarted(sender, e);
        }

        private void OnSendCompleted(object sender, SmtpMailEventArgs e)
        {
            if (SendCompleted != null)
                SendCompleted(sender, e);
        }

        private void OnSendCancelled(object sender, SmtpMailEventArgs e)
        {
            if (SendCancelled != null)
                SendCancelled(sender, e);
        }

        private void OnSendFailed(object sender, SmtpMailFailedEventArgs e)
        {
            if (SendFailed != null)
                SendFailed(sender, e);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Assigns smtpClient and also returns it, so the constructor stores the same instance
        /// twice. The completion handler is attached once, for the client's whole lifetime.
        /// </summary>
        private SmtpClient Initialize(SmtpAccount account)
        {
            smtpClient = new SmtpClient(account.Server.Host, account.Server.Port);
            smtpClient.EnableSsl = account.Server.UseSSL;
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpClient.Credentials = new NetworkCredential(account.Credentials.UserName, account.Credentials.Password, account.Credentials.Domain);
            smtpClient.SendCompleted += SmtpClient_SendCompleted;

            return smtpClient;
        }

        private void SmtpClient_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The state is the SmtpMessageState that Send passed to SendAsync.
            SmtpMessageState state = e.UserState as SmtpMessageState;

            // Cleared before any outcome event, so a handler may start the next Send without
            // hitting the pending-send exception.
            lock (syncObject)
            {
                isSending = false;
            }

            // An error is reported as a failure even when the send was also cancelled.
            if (e.Error != null)
            {
                OnSendFailed(this, new SmtpMailFailedEventArgs(state.Account, state.Message, e.Error));
            }
            else if(e.Cancelled)
            {
                OnSendCancelled(this, new SmtpMailEventArgs(state.Account, state.Message));
            }
            else
            {
                OnSendCompleted(this, new SmtpMailEventArgs(state.Account, state.Message));
            }
            // Set last, so a waiting caller resumes only after the outcome handlers have returned.
            sendDone.Set();
        }

        #endregion

        public void Send(MailMessage message)
        {
            Send(message, false);
        }

        public void Send(MailMessage message, bool wait)
        {
            lock (syncObject)
            {
                // The check and the claim share one lock, so two threads can't both start a send;
                // the later caller gets the exception.
                if(isSending)
                    throw new Exception("Message sending not completed!");

                isSending = true;
            }

            // Raised before From and ReplyTo are filled in, so handlers see the message as the
            // caller passed it. An account without its own reply-to address gets replies itself.
            OnSendStarted(this, new SmtpMailEventArgs(account, message));

            message.From = account.Email.ToMailAddress();
            message.ReplyTo = (account.ReplyTo ?? account.Email).ToMailAddress();

            sendDone.Reset();
            // A waiting caller's own context (a UI thread's) can't run the completion while it
            // waits, so the completion is then left to a pool thread.
            SynchronizationContext context = SynchronizationContext.Current;
            if (wait) SynchronizationContext.SetSynchronizationContext(null);
            smtpClient.SendAsync(message, new SmtpMessageState(this.account, message, wait));
            // SendAsync has already captured its context, so the caller's own context is restored
            // at once.
            SynchronizationContext.SetSynchronizationContext(context);

            if (wait)
            {
                sendDone.WaitOne();
                // Leaves the event unsignalled for the next send.
                sendDone.Reset();
            }
        }

        public void Cancel()
        {
            // A cancelled send still reports its outcome through the completion handler.
            if (isSending)
            {
                smtpClient.SendAsyncCancel();
            }
        }

        public bool IsSendingMessage
        {
            get { lock (syncObject) { return isSending; } }
        }
    }
}
