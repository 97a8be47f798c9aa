using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// Asks for the recipients of a message. After OK, Recipients holds them and their addresses
    /// join the typed addresses offered for completion next time.
    /// </summary>
    public class EmailRecipientsEditDialog : SkinnedForm
    {
        private System.ComponentModel.IContainer components;
        private EmailRecipentsEditor recipientsEditor;
        private System.Windows.Forms.Panel buttonsPanel;
        private Dranefen.GUI.Button ok_btn;
        private Dranefen.GUI.Button cancel_btn;

        public EmailRecipientsEditDialog()
        {
            InitializeComponent();
        }

        /// <summary>The recipients entered in the dialog.</summary>
        public ICollection<RecipientData> Recipients
        {
            get { return this.recipientsEditor.GetRecipients(); }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                GlobalConfiguration.UpdateTypedAddresses(this.Recipients);
                string filename = GlobalConfiguration.GetTypedAddressesFilename();
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
                MainApplication.Configuration.TypedAddresses.Save(filename);
            }
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.recipientsEditor = new Dranefen.Global.Mail.EmailRecipentsEditor();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.ok_btn = new Dranefen.GUI.Button();
            this.cancel_btn = new Dranefen.GUI.Button();
            this.ContainerPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.recipientsEditor);
            this.ContainerPanel.Controls.Add(this.buttonsPanel);
            this.ContainerPanel.Size = new System.Drawing.Size(390, 236);
            // 
            // recipientsEditor
            // 
            this.recipientsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recipientsEditor.Location = new System.Drawing.Point(0, 0);
            this.recipientsEditor.Name = "recipientsEditor";
            this.recipientsEditor.Size = new System.Drawing.Size(390, 206);
            this.recipientsEditor.TabIndex = 0;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.cancel_btn);
            this.buttonsPanel.Controls.Add(this.ok_btn);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 206);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(390, 30);
            this.buttonsPanel.TabIndex = 1;
            // 
            // ok_btn
            // 
            this.ok_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ok_btn.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.ok_btn.Image = null;
            this.ok_btn.Location = new System.Drawing.Point(306, 4);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(80, 22);
            this.ok_btn.SkinPath = "Buttons\\Form";
            this.ok_btn.TabIndex = 0;
            this.ok_btn.Text = "OK";
            this.ok_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ok_btn.Click += new System.EventHandler(delegate(object o, EventArgs e)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            });
            // 
            // cancel_btn
            // 
            this.cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel_btn.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_btn.Image = null;
            this.cancel_btn.Location = new System.Drawing.Point(224, 4);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(80, 22);
            this.cancel_btn.SkinPath = "Buttons\\Form";
            this.cancel_btn.TabIndex = 1;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cancel_btn.Click += new System.EventHandler(delegate(object o, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            });
            // 
            // EmailRecipientsEditDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel_btn;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(400, 268);
            this.Name = "EmailRecipientsEditDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recipients";
            this.ContainerPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
