using System;
using System.Windows.Forms;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// Lists the user's SMTP accounts to pick one from, with the choice to make it the default and
    /// a button that opens the account settings (SmtpAccountsConfigWindow) and reloads the list.
    /// The default account starts selected.
    /// </summary>
    public class SmtpAccountsSelector : UserControl
    {
        public event EventHandler AccountDoubleClicked;
        public event EventHandler AccountSelectionChanged;

        private System.Windows.Forms.ListView accountsList;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader emailColumn;
        private System.Windows.Forms.CheckBox useAsDefaultBox;
        private Dranefen.GUI.Button configureButton;

        public SmtpAccountsSelector()
        {
            this.InitializeComponent();
        }

        /// <summary>The accounts are listed when the control is shown, after its owner has
        /// subscribed to AccountSelectionChanged.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.LoadAccounts();
        }

        /// <summary>The selected account, or null.</summary>
        public SmtpAccount SelectedAccount
        {
            get
            {
                if (this.accountsList.SelectedItems.Count == 0)
                    return null;
                return ((SmtpAccountListItem)this.accountsList.SelectedItems[0]).SmtpAccount;
            }
        }

        /// <summary>Whether the selected account is to become the default one.</summary>
        public bool UseAsDefault
        {
            get { return this.useAsDefaultBox.Checked; }
        }

        private void LoadAccounts()
        {
            SmtpAccount defaultAccount = MainApplication.Configuration.DefaultEmailAccount;
            this.accountsList.BeginUpdate();
            this.accountsList.Items.Clear();
            foreach (SmtpAccount account in MainApplication.Configuration.EmailSettings.Accounts)
            {
                SmtpAccountListItem item = new SmtpAccountListItem(account);
                this.accountsList.Items.Add(item);
                if (account == defaultAccount)
                    item.Selected = true;
            }
            this.accountsList.EndUpdate();
            this.OnAccountSelectionChanged(this, EventArgs.Empty);
        }

        private void OnAccountSelectionChanged(object sender, EventArgs e)
        {
            if (this.AccountSelectionChanged != null)
                this.AccountSelectionChanged(this, e);
        }

        private void OnAccountDoubleClicked(object sender, EventArgs e)
        {
            if (this.SelectedAccount != null && this.AccountDoubleClicked != null)
                this.AccountDoubleClicked(this, e);
        }

        private void ConfigureButton_Click(object sender, EventArgs e)
        {
            using (SmtpAccountsConfigWindow window = new SmtpAccountsConfigWindow())
            {
                window.SkinDesign.ApplyColorToAll(MainApplication.Configuration.SkinBaseColor);
                if (window.ShowDialog(this) == DialogResult.OK)
                    this.LoadAccounts();
            }
        }

        private void InitializeComponent()
        {
            this.accountsList = new System.Windows.Forms.ListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.emailColumn = new System.Windows.Forms.ColumnHeader();
            this.useAsDefaultBox = new System.Windows.Forms.CheckBox();
            this.configureButton = new Dranefen.GUI.Button();
            this.SuspendLayout();
            // 
            // accountsList
            // 
            this.accountsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.accountsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.emailColumn});
            this.accountsList.FullRowSelect = true;
            this.accountsList.HideSelection = false;
            this.accountsList.Location = new System.Drawing.Point(0, 0);
            this.accountsList.MultiSelect = false;
            this.accountsList.Name = "accountsList";
            this.accountsList.Size = new System.Drawing.Size(293, 295);
            this.accountsList.TabIndex = 0;
            this.accountsList.UseCompatibleStateImageBehavior = false;
            this.accountsList.View = System.Windows.Forms.View.Details;
            this.accountsList.SelectedIndexChanged += new System.EventHandler(this.OnAccountSelectionChanged);
            this.accountsList.DoubleClick += new System.EventHandler(this.OnAccountDoubleClicked);
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Account";
            this.nameColumn.Width = 120;
            // 
            // emailColumn
            // 
            this.emailColumn.Text = "E-mail";
            this.emailColumn.Width = 165;
            // 
            // useAsDefaultBox
            // 
            this.useAsDefaultBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.useAsDefaultBox.Location = new System.Drawing.Point(0, 303);
            this.useAsDefaultBox.Name = "useAsDefaultBox";
            this.useAsDefaultBox.Size = new System.Drawing.Size(180, 17);
            this.useAsDefaultBox.TabIndex = 1;
            this.useAsDefaultBox.Text = "Always use this account";
            // 
            // configureButton
            // 
            this.configureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.configureButton.Image = null;
            this.configureButton.Location = new System.Drawing.Point(193, 300);
            this.configureButton.Name = "configureButton";
            this.configureButton.Size = new System.Drawing.Size(100, 22);
            this.configureButton.SkinPath = "Buttons\\Form";
            this.configureButton.TabIndex = 2;
            this.configureButton.Text = "Accounts...";
            this.configureButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.configureButton.Click += new System.EventHandler(this.ConfigureButton_Click);
            // 
            // SmtpAccountsSelector
            // 
            this.Controls.Add(this.configureButton);
            this.Controls.Add(this.useAsDefaultBox);
            this.Controls.Add(this.accountsList);
            this.Name = "SmtpAccountsSelector";
            this.Size = new System.Drawing.Size(293, 325);
            this.ResumeLayout(false);
        }
    }
}
