/*
 * Displays one message at a time from a list of strings in a docked label, rotating to the next
 * every few seconds on a Windows Forms timer. AddMessage, RemoveMessage and Clear change the list
 * and switch the timer on or off, while UpdateText clamps the shared currentMessage index into
 * range before showing an entry. Clicking or wheeling over the label steps back or forward when
 * navigation is enabled. Each manual step stops and restarts the timer so a full interval passes
 * before the next automatic change.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Dranefen.GUI
{
    public sealed class MultiMessage: UserControl
    {

        /// <summary>
        /// Runs the designer setup first, then copies the messages in order. When at least one
        /// exists it shows the first at once and starts rotation.
        /// </summary>
        public MultiMessage(string[] messages)
            : this()
        {
            foreach (string msg in messages)
            {
                messageList.Add(msg);
            }
            if (messageList.Count > 0)
            {
                ForceShow();
            }
        }

        #region Private declarations

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Timer updateTimer;

        private ArrayList messageList = new ArrayList();
        /// <summary>
        /// Starts at -1 so that UpdateText's clamp turns it into 0 on the first display.
        /// </summary>
        private int currentMessage = -1;
        private bool enableNavigation = true;
        #endregion

        #region Public declarations

        public MultiMessage()
            : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Left click or a positive wheel delta moves forward, and right click or a negative delta
        /// moves back. The timer is built here with a 3000 ms interval but is only started by
        /// AddMessage or ForceShow.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.messageLabel = new System.Windows.Forms.Label();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageLabel.Location = new System.Drawing.Point(0, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(200, 30);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "no messages";
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.messageLabel.MouseWheel += (object sender, MouseEventArgs e) =>
            {
                if (messageList == null || messageList.Count == 0)
                    return;

                if (!enableNavigation)
                    return;

                if (e.Delta == 0)
                    return;

                updateTimer.Stop();

                if (e.Delta < 0)
                {
                    ChangeCurrentMessage(MessageSteps.Previous);
                }
                else
                {
                    ChangeCurrentMessage(MessageSteps.Next);
                }

                UpdateText();

                updateTimer.Start();
            };
            this.messageLabel.MouseClick += (object sender, MouseEventArgs e) =>
            {
                if (messageList == null || messageList.Count == 0)
                    return;

                if (!enableNavigation)
                    return;

                if (e.Button != System.Windows.Forms.MouseButtons.Left && e.Button != MouseButtons.Right)
                    return;

                updateTimer.Stop();

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        ChangeCurrentMessage(MessageSteps.Next);
                        break;
                    case MouseButtons.Right:
                        ChangeCurrentMessage(MessageSteps.Previous);
                        break;
                }

                UpdateText();

                updateTimer.Start();
            };
            //
            // updateTimer
            //
            this.updateTimer.Interval = 3000;
            this.updateTimer.Tick += (object sender, EventArgs e) =>
            {
                ChangeCurrentMessage(MessageSteps.Next);
                UpdateText();
            };
            // 
            // MultiMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messageLabel);
            this.Name = "MultiMessage";
            this.Size = new System.Drawing.Size(200, 30);
            this.ResumeLayout(false);
        }

        public void AddMessage(string message)
        {
            int temp = messageList.Add(message);
            // Rotation restarts whenever a message is added, even after RemoveMessage or Clear
            // stopped it.
            if (!updateTimer.Enabled)
            {
                updateTimer.Enabled = true;
            }
            // Only the first message is forced on screen. For example, adding "A" to an empty list
            // moves index -1 to 0 and shows "A" without waiting a tick.
            if (messageList.Count == 1)
            {
                ForceShow();
            }
        }

        public void RemoveMessage(string message)
        {
            if (messageList.Contains(message))
            {
                // ArrayList.Remove drops only the first matching entry, so a duplicate message
                // keeps rotating.
                messageList.Remove(message);
                if (messageList.Count == 0)
                {
                    updateTimer.Enabled = false;
                }
            }
        }

        public void RemoveMessage(int index)
        {
            // Out-of-range indexes are ignored rather than throwing.
            if (index >= 0 && index < messageList.Count)
            {
                messageList.RemoveAt(index);
                if (messageList.Count == 0)
                {
                    updateTimer.Enabled = false;
                }
            }
        }

        public void Clear()
        {
            messageList.Clear();
            currentMessage = 0;
            updateTimer.Enabled = false;
            messageLabel.Text = "no messages";
        }

        /// <summary>
        /// Forces the current message to be displayed immediately
        /// </summary>
        public void ForceShow()
        {
            // Stopping and starting the timer resets its countdown, so the message just shown
            // stays up for a full interval.
            updateTimer.Stop();
            UpdateText();
            updateTimer.Start();
        }

        #endregion

        #region Private methods

        private void UpdateText()
        {
            // Clamps the index after removals. With 2 messages and index 5 it becomes 1, and with
            // index -1 it becomes 0; an empty list also yields 0 before the branch below.
            currentMessage = Math.Max(Math.Min(currentMessage, messageList.Count - 1), 0);

            if (messageList.Count == 0)
            {
                messageLabel.Text = "no messages";

                updateTimer.Enabled = false;

                return;
            }

            messageLabel.Text = (string)messageList[currentMessage];
        }

        private void ChangeCurrentMessage(MessageSteps step)
        {
            switch (step)
            {
                case MessageSteps.Next:
                    currentMessage++;
                    // Wraps forward, so with 3 messages index 2 goes to 3 and then to 0. An index
                    // left beyond the end by removals passes this check and is pulled back by
                    // UpdateText.
                    if (currentMessage == messageList.Count)
                    {
                        currentMessage = 0;
                    }
                    break;
                case MessageSteps.Previous:
                    currentMessage--;
                    if (currentMessage < 0)
                    {
                        // Wraps backward, so index 0 becomes Count - 1.
                        currentMessage = messageList.Count - 1;
                    }
                    break;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Timer interval in milliseconds between automatic message changes.
        /// </summary>
        public int Interval
        {
            get
            {
                return updateTimer.Interval;
            }
            set
            {
                updateTimer.Interval = value;
            }
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return messageLabel.TextAlign;
            }
            set
            {
                messageLabel.TextAlign = value;
            }
        }

        public bool EnableNavigation
        {
            get
            {
                return enableNavigation;
            }
            set
            {
                enableNavigation = value;
                // The hand cursor signals that clicks and the wheel change messages. Turning
                // navigation off keeps the timed rotation running.
                messageLabel.Cursor = (enableNavigation ? Cursors.Hand : Cursors.Default);
            }
        }

        #endregion

    }
}
