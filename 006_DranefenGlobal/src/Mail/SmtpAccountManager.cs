using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dranefen.General.Mail;
using Dranefen.Global;
using Dranefen.Global.Mail;

namespace Dranefen.Mail
{
    /// <summary>
    /// Edits the user's SMTP accounts: the list on the left with Add and Remove, the selected
    /// account's settings on the right, and below them the provider lookup, whose chosen entry
    /// fills in the server settings. The edits are made on copies; SaveAll writes them into the
    /// global e-mail settings and their encrypted file.
    /// </summary>
    public class SmtpAccountManager : UserControl
    {
        private readonly List<SmtpAccount> accounts = new List<SmtpAccount>();
        private bool loadingFields;

        public SmtpAccountManager()
        {
            this.InitializeComponent();

            foreach (SmtpAccount account in MainApplication.Configuration.EmailSettings.Accounts)
            {
                this.AddAccount(Copy(account));
            }
            if (this.accountsList.Items.Count > 0)
                this.accountsList.Items[0].Selected = true;
            this.ShowSelectedAccount();
        }

        /// <summary>Replaces the saved accounts with the edited ones and writes the settings file.</summary>
        public void SaveAll()
        {
            SmtpSettings settings = MainApplication.Configuration.EmailSettings;
            settings.Accounts.Clear();
            foreach (SmtpAccount account in this.accounts)
            {
                // The collection is keyed by name, so a nameless or repeated name is left out.
                if (!string.IsNullOrEmpty(account.AccountName) && !settings.Accounts.ContainsName(account.AccountName))
                    settings.Accounts.Add(account);
            }
            string filename = Dranefen.Global.GlobalConfiguration.GetEmailConfigFilename();
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            settings.Save(filename, true);
        }

        private SmtpAccount SelectedAccount
        {
            get
            {
                if (this.accountsList.SelectedItems.Count == 0)
                    return null;
                return ((SmtpAccountListItem)this.accountsList.SelectedItems[0]).SmtpAccount;
            }
        }

        private static SmtpAccount Copy(SmtpAccount account)
        {
            SmtpEmail email = account.Email == null ? new SmtpEmail(string.Empty, string.Empty) : new SmtpEmail(account.Email.Address, account.Email.DisplayName);
            SmtpServer server = account.Server == null ? new SmtpServer(string.Empty, 25, false) : new SmtpServer(account.Server.Host, account.Server.Port, account.Server.UseSSL);
            SmtpCredentials credentials = account.Credentials == null ? new SmtpCredentials(string.Empty, string.Empty, string.Empty) : new SmtpCredentials(account.Credentials.UserName, account.Credentials.Password, account.Credentials.Domain);
            SmtpAccount copy = new SmtpAccount(account.AccountName, email, server, credentials);
            if (account.ReplyTo != null)
                copy.ReplyTo = new SmtpEmail(account.ReplyTo.Address, account.ReplyTo.DisplayName);
            return copy;
        }

        private SmtpAccountListItem AddAccount(SmtpAccount account)
        {
            this.accounts.Add(account);
            SmtpAccountListItem item = new SmtpAccountListItem(account);
            this.accountsList.Items.Add(item);
            return item;
        }

        private string NewAccountName(string baseName)
        {
            string name = baseName;
            for (int i = 2; this.accounts.Exists(delegate(SmtpAccount a) { return a.AccountName == name; }); i++)
                name = string.Format("{0} {1}", baseName, i);
            return name;
        }

        private void ShowSelectedAccount()
        {
            SmtpAccount account = this.SelectedAccount;
            this.loadingFields = true;
            this.detailsPanel.Enabled = account != null;
            this.removeButton.Enabled = account != null;
            this.nameBox.Text = account == null ? string.Empty : account.AccountName;
            this.displayNameBox.Text = account == null ? string.Empty : account.Email.DisplayName;
            this.emailBox.Text = account == null ? string.Empty : account.Email.Address;
            this.hostBox.Text = account == null ? string.Empty : account.Server.Host;
            this.portBox.Value = account == null ? 25 : Math.Max(1, Math.Min(65535, account.Server.Port));
            this.sslBox.Checked = account != null && account.Server.UseSSL;
            this.userNameBox.Text = account == null ? string.Empty : account.Credentials.UserName;
            this.passwordBox.Text = account == null ? string.Empty : account.Credentials.Password;
            this.loadingFields = false;
        }

        private void Field_Changed(object sender, EventArgs e)
        {
            SmtpAccount account = this.SelectedAccount;
            if (this.loadingFields || account == null)
                return;
            account.AccountName = this.nameBox.Text;
            account.Email.DisplayName = this.displayNameBox.Text;
            account.Email.Address = this.emailBox.Text;
            account.Server.Host = this.hostBox.Text;
            account.Server.Port = (int)this.portBox.Value;
            account.Server.UseSSL = this.sslBox.Checked;
            account.Credentials.UserName = this.userNameBox.Text;
            account.Credentials.Password = this.passwordBox.Text;
            ListViewItem item = this.accountsList.SelectedItems[0];
            item.Text = account.AccountName;
            item.SubItems[1].Text = account.Email.Address;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            SmtpAccount account = new SmtpAccount(this.NewAccountName("New account"), new SmtpEmail(string.Empty, string.Empty), new SmtpServer(string.Empty, 25, false), new SmtpCredentials(string.Empty, string.Empty, string.Empty));
            this.AddAccount(account).Selected = true;
            this.nameBox.Focus();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            SmtpAccount account = this.SelectedAccount;
            if (account == null)
                return;
            this.accounts.Remove(account);
            this.accountsList.Items.Remove(this.accountsList.SelectedItems[0]);
            this.ShowSelectedAccount();
        }

        private void ProvidersList_ProviderSelected(object sender, SmtpProviderEventArgs e)
        {
            if (this.SelectedAccount == null)
                this.AddAccount(new SmtpAccount(this.NewAccountName(e.Provider.Name), new SmtpEmail(string.Empty, string.Empty), new SmtpServer(string.Empty, 25, false), new SmtpCredentials(string.Empty, string.Empty, string.Empty))).Selected = true;
            if (e.Provider.Configuration != null)
            {
                this.hostBox.Text = e.Provider.Configuration.Host;
                this.portBox.Value = Math.Max(1, Math.Min(65535, e.Provider.Configuration.Port));
                this.sslBox.Checked = e.Provider.Configuration.UseSSL;
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.accountsList = new System.Windows.Forms.ListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.emailColumn = new System.Windows.Forms.ColumnHeader();
            this.addButton = new Dranefen.GUI.Button();
            this.removeButton = new Dranefen.GUI.Button();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.displayNameLabel = new System.Windows.Forms.Label();
            this.displayNameBox = new System.Windows.Forms.TextBox();
            this.emailLabel = new System.Windows.Forms.Label();
            this.emailBox = new System.Windows.Forms.TextBox();
            this.hostLabel = new System.Windows.Forms.Label();
            this.hostBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.NumericUpDown();
            this.sslBox = new System.Windows.Forms.CheckBox();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.providersList = new Dranefen.Global.Mail.SmtpProvidersList();
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).BeginInit();
            this.detailsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // accountsList
            // 
            this.accountsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.emailColumn});
            this.accountsList.FullRowSelect = true;
            this.accountsList.HideSelection = false;
            this.accountsList.Location = new System.Drawing.Point(3, 3);
            this.accountsList.MultiSelect = false;
            this.accountsList.Name = "accountsList";
            this.accountsList.Size = new System.Drawing.Size(150, 176);
            this.accountsList.TabIndex = 0;
            this.accountsList.UseCompatibleStateImageBehavior = false;
            this.accountsList.View = System.Windows.Forms.View.Details;
            this.accountsList.SelectedIndexChanged += new System.EventHandler(delegate(object o, EventArgs e) { this.ShowSelectedAccount(); });
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Account";
            this.nameColumn.Width = 70;
            // 
            // emailColumn
            // 
            this.emailColumn.Text = "E-mail";
            this.emailColumn.Width = 75;
            // 
            // addButton
            // 
            this.addButton.Image = null;
            this.addButton.Location = new System.Drawing.Point(3, 183);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(73, 22);
            this.addButton.SkinPath = "Buttons\\Form";
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Add";
            this.addButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Image = null;
            this.removeButton.Location = new System.Drawing.Point(80, 183);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(73, 22);
            this.removeButton.SkinPath = "Buttons\\Form";
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "Remove";
            this.removeButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // detailsPanel
            // 
            this.detailsPanel.Controls.Add(this.nameLabel);
            this.detailsPanel.Controls.Add(this.nameBox);
            this.detailsPanel.Controls.Add(this.displayNameLabel);
            this.detailsPanel.Controls.Add(this.displayNameBox);
            this.detailsPanel.Controls.Add(this.emailLabel);
            this.detailsPanel.Controls.Add(this.emailBox);
            this.detailsPanel.Controls.Add(this.hostLabel);
            this.detailsPanel.Controls.Add(this.hostBox);
            this.detailsPanel.Controls.Add(this.portLabel);
            this.detailsPanel.Controls.Add(this.portBox);
            this.detailsPanel.Controls.Add(this.sslBox);
            this.detailsPanel.Controls.Add(this.userNameLabel);
            this.detailsPanel.Controls.Add(this.userNameBox);
            this.detailsPanel.Controls.Add(this.passwordLabel);
            this.detailsPanel.Controls.Add(this.passwordBox);
            this.detailsPanel.Location = new System.Drawing.Point(157, 0);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(233, 208);
            this.detailsPanel.TabIndex = 3;
            this.nameLabel.Location = new System.Drawing.Point(3, 6);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(70, 13);
            this.nameLabel.Text = "Account:";
            this.nameBox.Location = new System.Drawing.Point(76, 3);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(154, 20);
            this.nameBox.TabIndex = 0;
            this.nameBox.TextChanged += new System.EventHandler(this.Field_Changed);
            this.displayNameLabel.Location = new System.Drawing.Point(3, 32);
            this.displayNameLabel.Name = "displayNameLabel";
            this.displayNameLabel.Size = new System.Drawing.Size(70, 13);
            this.displayNameLabel.Text = "Your name:";
            this.displayNameBox.Location = new System.Drawing.Point(76, 29);
            this.displayNameBox.Name = "displayNameBox";
            this.displayNameBox.Size = new System.Drawing.Size(154, 20);
            this.displayNameBox.TabIndex = 1;
            this.displayNameBox.TextChanged += new System.EventHandler(this.Field_Changed);
            this.emailLabel.Location = new System.Drawing.Point(3, 58);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(70, 13);
            this.emailLabel.Text = "E-mail:";
            this.emailBox.Location = new System.Drawing.Point(76, 55);
            this.emailBox.Name = "emailBox";
            this.emailBox.Size = new System.Drawing.Size(154, 20);
            this.emailBox.TabIndex = 2;
            this.emailBox.TextChanged += new System.EventHandler(this.Field_Changed);
            this.hostLabel.Location = new System.Drawing.Point(3, 84);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new System.Drawing.Size(70, 13);
            this.hostLabel.Text = "Server:";
            this.hostBox.Location = new System.Drawing.Point(76, 81);
            this.hostBox.Name = "hostBox";
            this.hostBox.Size = new System.Drawing.Size(154, 20);
            this.hostBox.TabIndex = 3;
            this.hostBox.TextChanged += new System.EventHandler(this.Field_Changed);
            this.portLabel.Location = new System.Drawing.Point(3, 110);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(70, 13);
            this.portLabel.Text = "Port:";
            this.portBox.Location = new System.Drawing.Point(76, 107);
            this.portBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.portBox.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.portBox.Name = "portBox";
            this.portBox.Size = new System.Drawing.Size(60, 20);
            this.portBox.TabIndex = 4;
            this.portBox.Value = new decimal(new int[] { 25, 0, 0, 0 });
            this.portBox.ValueChanged += new System.EventHandler(this.Field_Changed);
            this.sslBox.Location = new System.Drawing.Point(145, 108);
            this.sslBox.Name = "sslBox";
            this.sslBox.Size = new System.Drawing.Size(85, 17);
            this.sslBox.TabIndex = 5;
            this.sslBox.Text = "Use SSL";
            this.sslBox.CheckedChanged += new System.EventHandler(this.Field_Changed);
            this.userNameLabel.Location = new System.Drawing.Point(3, 136);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(70, 13);
            this.userNameLabel.Text = "User name:";
            this.userNameBox.Location = new System.Drawing.Point(76, 133);
            this.userNameBox.Name = "userNameBox";
            this.userNameBox.Size = new System.Drawing.Size(154, 20);
            this.userNameBox.TabIndex = 6;
            this.userNameBox.TextChanged += new System.EventHandler(this.Field_Changed);
            this.passwordLabel.Location = new System.Drawing.Point(3, 162);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(70, 13);
            this.passwordLabel.Text = "Password:";
            this.passwordBox.Location = new System.Drawing.Point(76, 159);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.Size = new System.Drawing.Size(154, 20);
            this.passwordBox.TabIndex = 7;
            this.passwordBox.UseSystemPasswordChar = true;
            this.passwordBox.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // providersList
            // 
            this.providersList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.providersList.Location = new System.Drawing.Point(0, 210);
            this.providersList.Name = "providersList";
            this.providersList.Size = new System.Drawing.Size(390, 224);
            this.providersList.TabIndex = 4;
            this.providersList.ProviderSelected += new System.EventHandler<SmtpProviderEventArgs>(this.ProvidersList_ProviderSelected);
            // 
            // SmtpAccountManager
            // 
            this.Controls.Add(this.accountsList);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.providersList);
            this.Name = "SmtpAccountManager";
            this.Size = new System.Drawing.Size(390, 434);
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).EndInit();
            this.detailsPanel.ResumeLayout(false);
            this.detailsPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView accountsList;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader emailColumn;
        private Dranefen.GUI.Button addButton;
        private Dranefen.GUI.Button removeButton;
        private System.Windows.Forms.Panel detailsPanel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameBox;
        private System.Windows.Forms.Label displayNameLabel;
        private System.Windows.Forms.TextBox displayNameBox;
        private System.Windows.Forms.Label emailLabel;
        private System.Windows.Forms.TextBox emailBox;
        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.TextBox hostBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.NumericUpDown portBox;
        private System.Windows.Forms.CheckBox sslBox;
        private System.Windows.Forms.Label userNameLabel;
        private System.Windows.Forms.TextBox userNameBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordBox;
        private Dranefen.Global.Mail.SmtpProvidersList providersList;
    }
}
