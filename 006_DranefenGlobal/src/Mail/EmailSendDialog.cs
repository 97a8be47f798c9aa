/*
 * Shows a small status window that sends one mail message through an SMTP composer as soon as the
 * window loads, and tracks the send's progress. The composer's events drive the UI: started turns
 * on the spinner and the Cancel button, completed closes with OK, failed offers a retry or closes
 * with Cancel, and cancelled closes with Cancel. Each handler first re-invokes itself on the UI
 * thread when it is raised from another thread. Closing the form by any route asks the composer to
 * cancel.
 */
using System;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.General.Mail;
using System.Net.Mail;

namespace Dranefen.Global.Mail
{
    public class EmailSendDialog : SkinnedForm
    {
        private System.ComponentModel.IContainer components;
        private Dranefen.GUI.Button btnClose;
        private Label StatusLbl;
        private LoadingControl Loader;
        private SmtpAccount Account;
        private MailMessage Mail;
        private SmtpMailComposer Composer;

        /// <summary>
        /// The handlers are attached before InitializeComponent, but sending only starts in OnLoad,
        /// after the controls these handlers touch have been created.
        /// </summary>
        public EmailSendDialog(SmtpAccount account,MailMessage message)
        {
            Account = account;
            Mail = message;
            Composer = new SmtpMailComposer(Account);
            Composer.SendStarted += new EventHandler<SmtpMailEventArgs>(Composer_SendStarted);
            Composer.SendCompleted += new EventHandler<SmtpMailEventArgs>(Composer_SendCompleted);
            // This is set to null first so the lambda can name itself in its Invoke call, because
            // C# rejects reading a local that is not yet definitely assigned.
            EventHandler<SmtpMailEventArgs> sendCancelled = null;
            sendCancelled = new EventHandler<SmtpMailEventArgs>((sender,e) =>
            {

                //If the Email sending was cancelled show the appropriate message and close up
                if (InvokeRequired)
                {
                    Invoke(sendCancelled, new object[] {sender, e});
                    return;
                }
                Loader.Stop();
                Cursor = Cursors.Default;
                btnClose.Enabled = false;
                StatusLbl.Text = "Email Cancelled";
                CloseForm();
            });
            Composer.SendCancelled += sendCancelled;
            Composer.SendFailed += new EventHandler<SmtpMailFailedEventArgs>(Composer_SendFailed);
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.StatusLbl = new System.Windows.Forms.Label();
            this.btnClose = new Dranefen.GUI.Button();
            this.Loader = new Dranefen.GUI.LoadingControl();
            this.ContainerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Loader)).BeginInit();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.Loader);
            this.ContainerPanel.Controls.Add(this.btnClose);
            this.ContainerPanel.Controls.Add(this.StatusLbl);
            this.ContainerPanel.Size = new System.Drawing.Size(390, 68);
            // 
            // StatusLbl
            // 
            this.StatusLbl.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)| System.Windows.Forms.AnchorStyles.Right));
            this.StatusLbl.Location = new System.Drawing.Point(28, 2);
            this.StatusLbl.Name = "StatusLbl";
            this.StatusLbl.Size = new System.Drawing.Size(356, 37);
            this.StatusLbl.TabIndex = 1;
            this.StatusLbl.Text = "Sending...";
            this.StatusLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.btnClose.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (20)))), ((int) (((byte) (20)))), ((int) (((byte) (20)))));
            this.btnClose.Enabled = false;
            this.btnClose.Image = null;
            this.btnClose.Location = new System.Drawing.Point(305, 41);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 22);
            this.btnClose.SkinPath = "Resources/ButtonSkins/SkinSquare";
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Cancel";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // Loader
            // 
            this.Loader.Location = new System.Drawing.Point(8,12);
            this.Loader.Name = "Loader";
            this.Loader.Size = new System.Drawing.Size(16,16);
            this.Loader.StartOnLoad = false;
            this.Loader.TabIndex = 2;
            this.Loader.Text = "loadingControl1";
            // 
            // EmailSendDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(400,100);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "EmailSendDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sending Message";
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Loader)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This is called on load and again on each retry after a failure.
        /// </summary>
        private void Send()
        {
            Composer.Send(Mail, false);
        }

        private void CloseForm()
        {
            // The Cancel result covers both failure and cancellation, so callers see OK only from
            // Composer_SendCompleted.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Send();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //Stop sending if cancelled through the form's close button
            base.OnClosing(e);
            // This runs on every close, including the closes that the completed, failed and
            // cancelled handlers start themselves, so Cancel can reach the composer after sending
            // has already ended.
            if (Composer != null)
            {
                Composer.Cancel();
            }
        }

        private void Composer_SendFailed(object sender, SmtpMailFailedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<SmtpMailFailedEventArgs>(Composer_SendFailed), new object[] {sender, e});
                return;
            }
            Loader.Stop();
            Cursor = Cursors.Default;
            btnClose.Enabled = false;
            StatusLbl.Text = "Failed";
            var result = MsgBox.Show(string.Format("Failed to email the message!\r\n\r\nError: {0}\r\n\r\nWould you like to retry?",e.Error.Message), "Email Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, this);
            // On retry the button stays disabled until the composer raises SendStarted again,
            // which re-enables it.
            if (result == DialogResultType.Retry)
            {
                Send();
                return;
            }
            CloseForm();
        }

        private void Composer_SendCompleted(object sender, SmtpMailEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<SmtpMailEventArgs>(Composer_SendCompleted), new object[] { sender, e });
                return;
            }
            Loader.Stop();
            Cursor = Cursors.Default;
            StatusLbl.Text = "Email Sent";
            btnClose.Enabled = false;
            // DialogResult is set before Close so the caller can tell success apart from the
            // Cancel result that CloseForm sets.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Composer_SendStarted(object sender, SmtpMailEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<SmtpMailEventArgs>(Composer_SendStarted), new object[] { sender, e });
                return;
            }
            Loader.Start();
            Cursor = Cursors.AppStarting;
            StatusLbl.Text = "Sending Message ...";
            // The button, labelled Cancel, is disabled from InitializeComponent until this point,
            // so the user can only cancel once sending is under way.
            btnClose.Enabled = true;
        }

        /// <summary>
        /// A confirmed click only asks the composer to cancel, and the form closes later, when the
        /// SendCancelled handler runs.
        /// </summary>
        private void btnClose_Click(object sender,EventArgs e)
        {
            var result = MsgBox.Show("Are you sure you wish to cancel this Email?", "Cancelling", MessageBoxButtons.YesNo, MessageBoxIcon.Question, this);
            if (result == DialogResultType.Yes)
            {
                Composer.Cancel();
            }
        }
    }
}
