/*
 * Shows and edits the BoxNet login and backup-folder settings held in a BoxNetConfiguration.
 * UpdateConfigurationPanel copies the configuration into the controls. When the configuration
 * raises SavingConfiguration, the panel copies the folder root and the name style back into it.
 * The panel subscribes to that event in its constructor and unsubscribes when it is disposed.
 * Logging in goes through AuthenticationDialog, opened from the button, or from the link label
 * while no auth key is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GUI;

namespace Dranefen.BoxNetServices {
	public class BoxNetConfigurationPanel : ConfigurationPanel {
		private BoxNetConfiguration config;

		/// <summary>
		/// The argument must be a BoxNetConfiguration: the as-cast yields null for any other type,
		/// and the subscription on the next line would then throw.
		/// </summary>
		public BoxNetConfigurationPanel(Configuration config) {
			this.InitializeComponent();

			this.config = (config as BoxNetConfiguration);
			this.config.SavingConfiguration += Config_SavingConfiguration;

			this.Disposed += new EventHandler(BoxNetConfigurationPanel_Disposed);
		}

		/// <summary>
		/// Removes the save handler so the configuration stops calling into a panel that has been
		/// disposed.
		/// </summary>
		private void BoxNetConfigurationPanel_Disposed(Object sender, EventArgs e) {
			this.config.SavingConfiguration -= Config_SavingConfiguration;
		}

		/// <summary>
		/// Runs when the configuration saves and copies the current control values into it, so
		/// edits reach the configuration only at save time.
		/// </summary>
		private void Config_SavingConfiguration(Object sender, EventArgs e) {
			this.config.VisionsBackupRoot = this.visionsBackupRootBox.Text;
			// The combo box index is cast straight to the enum, so the item order in the designer
			// must match the enum order: index 0 is "DD-MM-YYYY" (Normal), index 1 the Extended name.
			this.config.BackupFolderNameStyle = (BackupFolderNameStyle) this.folderNameStyleBox.SelectedIndex;
		}

		/// <summary>
		/// Pushes configuration values into the controls. With a stored auth key, the label shows
		/// the account title and the whole title becomes the link; a 7-character title, for
		/// example, gives LinkArea(0, 7). Without a key, the prompt text returns and LinkArea is
		/// left as it was.
		/// </summary>
		public override void UpdateConfigurationPanel() {
			base.UpdateConfigurationPanel();

			if (String.IsNullOrEmpty(this.config.CurrentAuthKey)) {
				this.loginLabel.Text = "Login with your existing BoxNet account or SIGN UP for a New BoxNet Account.";
			}
			else {
				this.loginLabel.Text = this.config.CurrentAccountTitle;
				this.loginLabel.LinkArea = new LinkArea(0, this.loginLabel.Text.Length);
			}

			this.visionsBackupRootBox.Text = this.config.VisionsBackupRoot;
			// When this changes the index, SelectedIndexChanged runs the preview handler, which
			// refreshes the sample folder name.
			this.folderNameStyleBox.SelectedIndex = (int) this.config.BackupFolderNameStyle;
		}

		private void loginRegisterButton_Click(Object sender, EventArgs e) {
			this.Login();
		}

		/// <summary>
		/// On OK, the token string is stored as the current auth key, and the user's email becomes
		/// both the stored account title and the label text. A cancelled dialog changes nothing.
		/// </summary>
		private void Login() {
			AuthenticationDialog dialog = new AuthenticationDialog();
			DialogResult result = dialog.ShowDialog(this);

			if (result == DialogResult.OK) {
				BoxNetConfiguration.Instance.CurrentAuthKey = dialog.AuthToken.AuthTokenString;
				this.config.CurrentAccountTitle = this.loginLabel.Text = dialog.AuthToken.User.Email;
			}
		}

		/// <summary>
		/// A blank root cancels validation, which keeps focus in the box until a name is entered.
		/// </summary>
		private void VisionsBackupRootBox_Validating(Object sender, CancelEventArgs e) {
			if (String.IsNullOrEmpty(this.visionsBackupRootBox.Text)) {
				MsgBox.Show("Backup Folder Name cannot be blank", "Dranefen", MessageBoxButtons.OK, MessageBoxIcon.Stop, this);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Previews the folder name for the chosen style at the current time, through the
		/// configuration's FormatName.
		/// </summary>
		private void FolderNameStyleBox_SelectionChangeCommitted(Object sender, EventArgs e) {
			this.formattedFolderName.Text = this.config.FormatName((BackupFolderNameStyle) this.folderNameStyleBox.SelectedIndex, DateTime.Now);
		}

		/// <summary>
		/// Once an auth key exists, the link opens the BoxNet web site, taken from the BoxNetWebUrl
		/// app setting or the default address. Before that, it starts the login dialog.
		/// </summary>
		private void LoginLabel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			if (!String.IsNullOrEmpty(this.config.CurrentAuthKey)) {
				Dranefen.General.Web.Services.OpenUrl(System.Configuration.ConfigurationManager.AppSettings["BoxNetWebUrl"] ?? "http://www.box.net/");
				return;
			}

			this.Login();
		}

		#region InitializeComponent

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.backupGroup = new Dranefen.GUI.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.formattedFolderName = new System.Windows.Forms.Label();
			this.folderNameStyleBox = new System.Windows.Forms.ComboBox();
			this.visionsBackupRootBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.folderNameStyleLabel = new System.Windows.Forms.Label();
			this.loginGroup = new Dranefen.GUI.GroupBox();
			this.loginLabel = new System.Windows.Forms.LinkLabel();
			this.loginRegisterButton = new Dranefen.GUI.Button();
			this.loginFailedLabel = new System.Windows.Forms.Label();
			this.backupGroup.SuspendLayout();
			this.loginGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// backupGroup
			// 
			this.backupGroup.CaptionColor = System.Drawing.Color.Black;
			this.backupGroup.Controls.Add(this.label4);
			this.backupGroup.Controls.Add(this.formattedFolderName);
			this.backupGroup.Controls.Add(this.folderNameStyleBox);
			this.backupGroup.Controls.Add(this.visionsBackupRootBox);
			this.backupGroup.Controls.Add(this.label2);
			this.backupGroup.Controls.Add(this.folderNameStyleLabel);
			this.backupGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.backupGroup.Location = new System.Drawing.Point(0, 92);
			this.backupGroup.Name = "backupGroup";
			this.backupGroup.Size = new System.Drawing.Size(494, 132);
			this.backupGroup.TabIndex = 4;
			this.backupGroup.Text = "BoxBackup";
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (177)));
			this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label4.Location = new System.Drawing.Point(164, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(319, 42);
			this.label4.TabIndex = 9;
			this.label4.Text = "NOTE: This style changes with the current date.  The backup will always use the" +
				" date in the current day in this format when the backup is started.";
			// 
			// formattedFolderName
			// 
			this.formattedFolderName.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.formattedFolderName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte) (177)));
			this.formattedFolderName.Location = new System.Drawing.Point(164, 109);
			this.formattedFolderName.Name = "formattedFolderName";
			this.formattedFolderName.Size = new System.Drawing.Size(316, 16);
			this.formattedFolderName.TabIndex = 8;
			this.formattedFolderName.Text = "Today\'s Folder Name will be...";
			// 
			// folderNameStyleBox
			// 
			this.folderNameStyleBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.folderNameStyleBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.folderNameStyleBox.FormattingEnabled = true;
			this.folderNameStyleBox.Items.AddRange(new Object[] {
            "DD-MM-YYYY",
            "Backup from Weekday, DD-MM-YYYY, HH:MM:SS"});
			this.folderNameStyleBox.Location = new System.Drawing.Point(164, 85);
			this.folderNameStyleBox.Name = "folderNameStyleBox";
			this.folderNameStyleBox.Size = new System.Drawing.Size(316, 21);
			this.folderNameStyleBox.TabIndex = 7;
			this.folderNameStyleBox.SelectedIndexChanged += new System.EventHandler(this.FolderNameStyleBox_SelectionChangeCommitted);
			// 
			// visionsBackupRootBox
			// 
			this.visionsBackupRootBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.visionsBackupRootBox.Location = new System.Drawing.Point(164, 17);
			this.visionsBackupRootBox.Name = "visionsBackupRootBox";
			this.visionsBackupRootBox.Size = new System.Drawing.Size(316, 20);
			this.visionsBackupRootBox.TabIndex = 6;
			this.visionsBackupRootBox.Validating += new System.ComponentModel.CancelEventHandler(this.VisionsBackupRootBox_Validating);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(149, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Backup Folder Name Format:";
			// 
			// folderNameStyleLabel
			// 
			this.folderNameStyleLabel.AutoSize = true;
			this.folderNameStyleLabel.Location = new System.Drawing.Point(13, 20);
			this.folderNameStyleLabel.Name = "folderNameStyleLabel";
			this.folderNameStyleLabel.Size = new System.Drawing.Size(130, 13);
			this.folderNameStyleLabel.TabIndex = 5;
			this.folderNameStyleLabel.Text = "Backup Folder Name Root:";
			// 
			// loginGroup
			// 
			this.loginGroup.CaptionColor = System.Drawing.Color.Black;
			this.loginGroup.Controls.Add(this.loginLabel);
			this.loginGroup.Controls.Add(this.loginRegisterButton);
			this.loginGroup.Controls.Add(this.loginFailedLabel);
			this.loginGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.loginGroup.Location = new System.Drawing.Point(0, 0);
			this.loginGroup.Name = "loginGroup";
			this.loginGroup.Size = new System.Drawing.Size(494, 92);
			this.loginGroup.TabIndex = 0;
			this.loginGroup.Text = "BoxNet Login";
			// 
			// loginLabel
			// 
			this.loginLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.loginLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 34);
			this.loginLabel.Location = new System.Drawing.Point(16, 33);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.Size = new System.Drawing.Size(464, 19);
			this.loginLabel.TabIndex = 3;
			this.loginLabel.TabStop = true;
			this.loginLabel.Text = "Login with your existing BoxNet account or SIGN UP for a New BoxNet Account.";
			this.loginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.loginLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LoginLabel_LinkClicked);
			// 
			// loginRegisterButton
			// 
			this.loginRegisterButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.loginRegisterButton.Image = null;
			this.loginRegisterButton.Location = new System.Drawing.Point(403, 59);
			this.loginRegisterButton.Name = "loginRegisterButton";
			this.loginRegisterButton.Size = new System.Drawing.Size(80, 22);
			this.loginRegisterButton.SkinPath = "SmallButton.png";
			this.loginRegisterButton.TabIndex = 2;
			this.loginRegisterButton.Text = "Login";
			this.loginRegisterButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.loginRegisterButton.Click += new System.EventHandler(this.loginRegisterButton_Click);
			// 
			// loginFailedLabel
			// 
			this.loginFailedLabel.AutoSize = true;
			this.loginFailedLabel.Location = new System.Drawing.Point(13, 20);
			this.loginFailedLabel.Name = "loginFailedLabel";
			this.loginFailedLabel.Size = new System.Drawing.Size(88, 13);
			this.loginFailedLabel.TabIndex = 1;
			this.loginFailedLabel.Text = "Login Unsuccessful";
			// 
			// BoxNetConfigurationPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.backupGroup);
			this.Controls.Add(this.loginGroup);
			this.Name = "BoxNetConfigurationPanel";
			this.Size = new System.Drawing.Size(494, 293);
			this.backupGroup.ResumeLayout(false);
			this.backupGroup.PerformLayout();
			this.loginGroup.ResumeLayout(false);
			this.loginGroup.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private Dranefen.GUI.GroupBox loginGroup;
		private System.Windows.Forms.LinkLabel loginLabel;
		private Dranefen.GUI.Button loginRegisterButton;
		private System.Windows.Forms.Label loginFailedLabel;
		private Dranefen.GUI.GroupBox backupGroup;
		private System.Windows.Forms.ComboBox folderNameStyleBox;
		private System.Windows.Forms.TextBox visionsBackupRootBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label folderNameStyleLabel;
		private System.Windows.Forms.Label formattedFolderName;
		private System.Windows.Forms.Label label4;

		#endregion
	}
}
