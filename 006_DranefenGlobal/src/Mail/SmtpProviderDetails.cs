using System;
using System.Windows.Forms;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// One row of the provider lookup: the provider's name, country, server settings and notes,
    /// with a link that picks its settings (ProviderSelected).
    /// </summary>
    public class SmtpProviderDetails : UserControl
    {
        public event EventHandler<SmtpProviderEventArgs> ProviderSelected;

        private readonly SmtpProvider provider;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.Label notesLabel;
        private System.Windows.Forms.LinkLabel useLink;

        public SmtpProviderDetails(SmtpProvider provider)
        {
            this.InitializeComponent();
            this.provider = provider;

            this.nameLabel.Text = string.IsNullOrEmpty(provider.Country)
                ? provider.Name
                : string.Format("{0} ({1})", provider.Name, provider.Country);
            if (provider.Configuration != null)
            {
                this.serverLabel.Text = string.Format("{0}{1}", provider.Configuration, provider.Configuration.UseSSL ? ", SSL" : string.Empty);
            }
            this.notesLabel.Text = string.Join(" ", new string[] { provider.Description ?? string.Empty, provider.Remarks ?? string.Empty }).Trim();
        }

        public SmtpProvider Provider
        {
            get { return this.provider; }
        }

        private void UseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.ProviderSelected != null)
                this.ProviderSelected(this, new SmtpProviderEventArgs(this.provider));
        }

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.serverLabel = new System.Windows.Forms.Label();
            this.notesLabel = new System.Windows.Forms.Label();
            this.useLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoEllipsis = true;
            this.nameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.nameLabel.Location = new System.Drawing.Point(3, 3);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(180, 14);
            this.nameLabel.TabIndex = 0;
            // 
            // useLink
            // 
            this.useLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.useLink.Location = new System.Drawing.Point(186, 3);
            this.useLink.Name = "useLink";
            this.useLink.Size = new System.Drawing.Size(80, 14);
            this.useLink.TabIndex = 1;
            this.useLink.TabStop = true;
            this.useLink.Text = "Use settings";
            this.useLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.useLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.UseLink_LinkClicked);
            // 
            // serverLabel
            // 
            this.serverLabel.AutoEllipsis = true;
            this.serverLabel.Location = new System.Drawing.Point(3, 19);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(263, 14);
            this.serverLabel.TabIndex = 2;
            // 
            // notesLabel
            // 
            this.notesLabel.AutoEllipsis = true;
            this.notesLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.notesLabel.Location = new System.Drawing.Point(3, 35);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(263, 26);
            this.notesLabel.TabIndex = 3;
            // 
            // SmtpProviderDetails
            // 
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.useLink);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.notesLabel);
            this.Name = "SmtpProviderDetails";
            this.Size = new System.Drawing.Size(270, 64);
            this.ResumeLayout(false);
        }
    }
}
