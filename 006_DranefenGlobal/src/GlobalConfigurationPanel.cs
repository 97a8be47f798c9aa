using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Global.Mail;

namespace Dranefen.Global
{
    /// <summary>
    /// Preferences panel of the global settings: updates, performance, saving, usage data and
    /// e-mail. Like the other configuration panels it shows the values on
    /// UpdateConfigurationPanel and writes the edits into the configuration just before it is
    /// saved.
    /// </summary>
    public class GlobalConfigurationPanel : ConfigurationPanel
    {
        private GlobalConfiguration config;
        private Color skinBaseColor;

        public GlobalConfigurationPanel(GlobalConfiguration config)
        {
            this.InitializeComponent();

            this.config = config;
            this.config.SavingConfiguration += Config_SavingConfiguration;
            this.Disposed += new EventHandler(GlobalConfigurationPanel_Disposed);
        }

        public override string Title
        {
            get { return "General"; }
        }

        public override string Description
        {
            get { return "Settings used by the whole program."; }
        }

        private void GlobalConfigurationPanel_Disposed(Object sender, EventArgs e)
        {
            this.config.SavingConfiguration -= Config_SavingConfiguration;
        }

        private void Config_SavingConfiguration(Object sender, EventArgs e)
        {
            this.config.CheckForUpdates = this.checkForUpdatesBox.Checked;
            this.config.CheckForNonFinalVersions = this.nonFinalVersionsBox.Checked;
            this.config.DaysToWaitTillNextUpdateCheck = (int)this.updateDaysBox.Value;
            this.config.TotalThreads = (int)this.threadsBox.Value;
            this.config.UseSameFolderForTempFiles = this.sameFolderTempBox.Checked;
            this.config.ApproveExitApplication = this.approveExitBox.Checked;
            this.config.DontShowTipsOnStartup = !this.showTipsBox.Checked;
            this.config.SendAnonymousUsageData = this.usageDataBox.Checked;
            this.config.SkinBaseColor = this.skinBaseColor;
            this.config.AskForJpegQuality = this.askJpegQualityBox.Checked;
            this.jpegQualityPanel.SaveCurrentParameters();
            this.config.EmailSendMethod = (EmailSendMethod)this.sendMethodBox.SelectedIndex;
            this.config.ResizeOnSendChoice = (CustomSizes)this.resizeOnSendBox.SelectedIndex;
            this.config.FailoverToMapi = this.failoverBox.Checked;
        }

        public override void UpdateConfigurationPanel()
        {
            base.UpdateConfigurationPanel();

            this.checkForUpdatesBox.Checked = this.config.CheckForUpdates;
            this.nonFinalVersionsBox.Checked = this.config.CheckForNonFinalVersions;
            this.updateDaysBox.Value = Math.Max(this.updateDaysBox.Minimum, Math.Min(this.updateDaysBox.Maximum, this.config.DaysToWaitTillNextUpdateCheck));
            this.threadsBox.Value = Math.Max(this.threadsBox.Minimum, Math.Min(this.threadsBox.Maximum, this.config.TotalThreads));
            this.sameFolderTempBox.Checked = this.config.UseSameFolderForTempFiles;
            this.approveExitBox.Checked = this.config.ApproveExitApplication;
            this.showTipsBox.Checked = !this.config.DontShowTipsOnStartup;
            this.usageDataBox.Checked = this.config.SendAnonymousUsageData;
            this.skinBaseColor = this.config.SkinBaseColor;
            this.skinColorSample.BackColor = this.skinBaseColor;
            this.askJpegQualityBox.Checked = this.config.AskForJpegQuality;
            // The combo box items follow the enum order, so the index is the enum value.
            this.sendMethodBox.SelectedIndex = (int)this.config.EmailSendMethod;
            this.resizeOnSendBox.SelectedIndex = (int)this.config.ResizeOnSendChoice;
            this.failoverBox.Checked = this.config.FailoverToMapi;
        }

        private void SkinColorButton_Click(Object sender, EventArgs e)
        {
            Color color = MainApplication.ShowColorDialog(this.skinBaseColor, false, this);
            // Empty means the dialog was cancelled.
            if (color != Color.Empty)
            {
                this.skinBaseColor = color;
                this.skinColorSample.BackColor = color;
            }
        }

        private void SmtpAccountsButton_Click(Object sender, EventArgs e)
        {
            using (SmtpAccountsConfigWindow window = new SmtpAccountsConfigWindow())
            {
                window.SkinDesign.ApplyColorToAll(this.config.SkinBaseColor);
                window.ShowDialog(this);
            }
        }

        #region InitializeComponent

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
            this.generalGroup = new Dranefen.GUI.GroupBox();
            this.checkForUpdatesBox = new System.Windows.Forms.CheckBox();
            this.nonFinalVersionsBox = new System.Windows.Forms.CheckBox();
            this.updateDaysLabel = new System.Windows.Forms.Label();
            this.updateDaysBox = new System.Windows.Forms.NumericUpDown();
            this.threadsLabel = new System.Windows.Forms.Label();
            this.threadsBox = new System.Windows.Forms.NumericUpDown();
            this.sameFolderTempBox = new System.Windows.Forms.CheckBox();
            this.approveExitBox = new System.Windows.Forms.CheckBox();
            this.showTipsBox = new System.Windows.Forms.CheckBox();
            this.usageDataBox = new System.Windows.Forms.CheckBox();
            this.skinColorLabel = new System.Windows.Forms.Label();
            this.skinColorSample = new System.Windows.Forms.Panel();
            this.skinColorButton = new Dranefen.GUI.Button();
            this.saveGroup = new Dranefen.GUI.GroupBox();
            this.askJpegQualityBox = new System.Windows.Forms.CheckBox();
            this.jpegQualityPanel = new Dranefen.Global.JPEGQualityParamsPanel();
            this.mailGroup = new Dranefen.GUI.GroupBox();
            this.sendMethodLabel = new System.Windows.Forms.Label();
            this.sendMethodBox = new System.Windows.Forms.ComboBox();
            this.resizeOnSendLabel = new System.Windows.Forms.Label();
            this.resizeOnSendBox = new System.Windows.Forms.ComboBox();
            this.failoverBox = new System.Windows.Forms.CheckBox();
            this.smtpAccountsButton = new Dranefen.GUI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.updateDaysBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.threadsBox)).BeginInit();
            this.generalGroup.SuspendLayout();
            this.saveGroup.SuspendLayout();
            this.mailGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // generalGroup
            // 
            this.generalGroup.CaptionColor = System.Drawing.Color.Black;
            this.generalGroup.Controls.Add(this.checkForUpdatesBox);
            this.generalGroup.Controls.Add(this.nonFinalVersionsBox);
            this.generalGroup.Controls.Add(this.updateDaysLabel);
            this.generalGroup.Controls.Add(this.updateDaysBox);
            this.generalGroup.Controls.Add(this.threadsLabel);
            this.generalGroup.Controls.Add(this.threadsBox);
            this.generalGroup.Controls.Add(this.sameFolderTempBox);
            this.generalGroup.Controls.Add(this.approveExitBox);
            this.generalGroup.Controls.Add(this.showTipsBox);
            this.generalGroup.Controls.Add(this.usageDataBox);
            this.generalGroup.Controls.Add(this.skinColorLabel);
            this.generalGroup.Controls.Add(this.skinColorSample);
            this.generalGroup.Controls.Add(this.skinColorButton);
            this.generalGroup.Location = new System.Drawing.Point(0, 0);
            this.generalGroup.Name = "generalGroup";
            this.generalGroup.Size = new System.Drawing.Size(494, 190);
            this.generalGroup.TabIndex = 0;
            this.generalGroup.Text = "General";
            // 
            // checkForUpdatesBox
            // 
            this.checkForUpdatesBox.Location = new System.Drawing.Point(13, 20);
            this.checkForUpdatesBox.Name = "checkForUpdatesBox";
            this.checkForUpdatesBox.Size = new System.Drawing.Size(230, 17);
            this.checkForUpdatesBox.TabIndex = 0;
            this.checkForUpdatesBox.Text = "Check for updates automatically";
            // 
            // nonFinalVersionsBox
            // 
            this.nonFinalVersionsBox.Location = new System.Drawing.Point(250, 20);
            this.nonFinalVersionsBox.Name = "nonFinalVersionsBox";
            this.nonFinalVersionsBox.Size = new System.Drawing.Size(230, 17);
            this.nonFinalVersionsBox.TabIndex = 1;
            this.nonFinalVersionsBox.Text = "Include beta versions";
            // 
            // updateDaysLabel
            // 
            this.updateDaysLabel.Location = new System.Drawing.Point(13, 45);
            this.updateDaysLabel.Name = "updateDaysLabel";
            this.updateDaysLabel.Size = new System.Drawing.Size(180, 13);
            this.updateDaysLabel.TabIndex = 2;
            this.updateDaysLabel.Text = "Days between update checks:";
            // 
            // updateDaysBox
            // 
            this.updateDaysBox.Location = new System.Drawing.Point(196, 42);
            this.updateDaysBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.updateDaysBox.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.updateDaysBox.Name = "updateDaysBox";
            this.updateDaysBox.Size = new System.Drawing.Size(50, 20);
            this.updateDaysBox.TabIndex = 3;
            this.updateDaysBox.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // threadsLabel
            // 
            this.threadsLabel.Location = new System.Drawing.Point(13, 70);
            this.threadsLabel.Name = "threadsLabel";
            this.threadsLabel.Size = new System.Drawing.Size(180, 13);
            this.threadsLabel.TabIndex = 4;
            this.threadsLabel.Text = "Processing threads:";
            // 
            // threadsBox
            // 
            this.threadsBox.Location = new System.Drawing.Point(196, 67);
            this.threadsBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.threadsBox.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.threadsBox.Name = "threadsBox";
            this.threadsBox.Size = new System.Drawing.Size(50, 20);
            this.threadsBox.TabIndex = 5;
            this.threadsBox.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // sameFolderTempBox
            // 
            this.sameFolderTempBox.Location = new System.Drawing.Point(13, 95);
            this.sameFolderTempBox.Name = "sameFolderTempBox";
            this.sameFolderTempBox.Size = new System.Drawing.Size(230, 17);
            this.sameFolderTempBox.TabIndex = 6;
            this.sameFolderTempBox.Text = "Keep temporary files beside the image";
            // 
            // approveExitBox
            // 
            this.approveExitBox.Location = new System.Drawing.Point(250, 95);
            this.approveExitBox.Name = "approveExitBox";
            this.approveExitBox.Size = new System.Drawing.Size(230, 17);
            this.approveExitBox.TabIndex = 7;
            this.approveExitBox.Text = "Ask before closing the program";
            // 
            // showTipsBox
            // 
            this.showTipsBox.Location = new System.Drawing.Point(13, 118);
            this.showTipsBox.Name = "showTipsBox";
            this.showTipsBox.Size = new System.Drawing.Size(230, 17);
            this.showTipsBox.TabIndex = 8;
            this.showTipsBox.Text = "Show tips on startup";
            // 
            // usageDataBox
            // 
            this.usageDataBox.Location = new System.Drawing.Point(250, 118);
            this.usageDataBox.Name = "usageDataBox";
            this.usageDataBox.Size = new System.Drawing.Size(230, 17);
            this.usageDataBox.TabIndex = 9;
            this.usageDataBox.Text = "Send anonymous usage data";
            // 
            // skinColorLabel
            // 
            this.skinColorLabel.Location = new System.Drawing.Point(13, 150);
            this.skinColorLabel.Name = "skinColorLabel";
            this.skinColorLabel.Size = new System.Drawing.Size(180, 13);
            this.skinColorLabel.TabIndex = 10;
            this.skinColorLabel.Text = "Window colour:";
            // 
            // skinColorSample
            // 
            this.skinColorSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.skinColorSample.Location = new System.Drawing.Point(196, 146);
            this.skinColorSample.Name = "skinColorSample";
            this.skinColorSample.Size = new System.Drawing.Size(50, 20);
            this.skinColorSample.TabIndex = 11;
            // 
            // skinColorButton
            // 
            this.skinColorButton.Image = null;
            this.skinColorButton.Location = new System.Drawing.Point(252, 145);
            this.skinColorButton.Name = "skinColorButton";
            this.skinColorButton.Size = new System.Drawing.Size(80, 22);
            this.skinColorButton.SkinPath = "Buttons\\Form";
            this.skinColorButton.TabIndex = 12;
            this.skinColorButton.Text = "Change...";
            this.skinColorButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.skinColorButton.Click += new System.EventHandler(this.SkinColorButton_Click);
            // 
            // saveGroup
            // 
            this.saveGroup.CaptionColor = System.Drawing.Color.Black;
            this.saveGroup.Controls.Add(this.askJpegQualityBox);
            this.saveGroup.Controls.Add(this.jpegQualityPanel);
            this.saveGroup.Location = new System.Drawing.Point(0, 190);
            this.saveGroup.Name = "saveGroup";
            this.saveGroup.Size = new System.Drawing.Size(494, 100);
            this.saveGroup.TabIndex = 1;
            this.saveGroup.Text = "Saving JPEG images";
            // 
            // askJpegQualityBox
            // 
            this.askJpegQualityBox.Location = new System.Drawing.Point(13, 20);
            this.askJpegQualityBox.Name = "askJpegQualityBox";
            this.askJpegQualityBox.Size = new System.Drawing.Size(460, 17);
            this.askJpegQualityBox.TabIndex = 0;
            this.askJpegQualityBox.Text = "Ask for the quality on every save; otherwise use:";
            // 
            // jpegQualityPanel
            // 
            this.jpegQualityPanel.Location = new System.Drawing.Point(13, 40);
            this.jpegQualityPanel.Name = "jpegQualityPanel";
            this.jpegQualityPanel.Size = new System.Drawing.Size(467, 57);
            this.jpegQualityPanel.TabIndex = 1;
            // 
            // mailGroup
            // 
            this.mailGroup.CaptionColor = System.Drawing.Color.Black;
            this.mailGroup.Controls.Add(this.sendMethodLabel);
            this.mailGroup.Controls.Add(this.sendMethodBox);
            this.mailGroup.Controls.Add(this.resizeOnSendLabel);
            this.mailGroup.Controls.Add(this.resizeOnSendBox);
            this.mailGroup.Controls.Add(this.failoverBox);
            this.mailGroup.Controls.Add(this.smtpAccountsButton);
            this.mailGroup.Location = new System.Drawing.Point(0, 290);
            this.mailGroup.Name = "mailGroup";
            this.mailGroup.Size = new System.Drawing.Size(494, 110);
            this.mailGroup.TabIndex = 2;
            this.mailGroup.Text = "Sending pictures by e-mail";
            // 
            // sendMethodLabel
            // 
            this.sendMethodLabel.Location = new System.Drawing.Point(13, 23);
            this.sendMethodLabel.Name = "sendMethodLabel";
            this.sendMethodLabel.Size = new System.Drawing.Size(150, 13);
            this.sendMethodLabel.TabIndex = 0;
            this.sendMethodLabel.Text = "Send with:";
            // 
            // sendMethodBox
            // 
            this.sendMethodBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sendMethodBox.Items.AddRange(new object[] {
            "Microsoft Outlook",
            "The mail program (Simple MAPI)",
            "An SMTP account"});
            this.sendMethodBox.Location = new System.Drawing.Point(164, 20);
            this.sendMethodBox.Name = "sendMethodBox";
            this.sendMethodBox.Size = new System.Drawing.Size(220, 21);
            this.sendMethodBox.TabIndex = 1;
            // 
            // resizeOnSendLabel
            // 
            this.resizeOnSendLabel.Location = new System.Drawing.Point(13, 50);
            this.resizeOnSendLabel.Name = "resizeOnSendLabel";
            this.resizeOnSendLabel.Size = new System.Drawing.Size(150, 13);
            this.resizeOnSendLabel.TabIndex = 2;
            this.resizeOnSendLabel.Text = "Picture size:";
            // 
            // resizeOnSendBox
            // 
            this.resizeOnSendBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resizeOnSendBox.Items.AddRange(new object[] {
            "Not chosen yet (ask)",
            "Ask every time",
            "Original size",
            "Small (640 x 480)",
            "Medium (800 x 600)",
            "Large (1024 x 768)"});
            this.resizeOnSendBox.Location = new System.Drawing.Point(164, 47);
            this.resizeOnSendBox.Name = "resizeOnSendBox";
            this.resizeOnSendBox.Size = new System.Drawing.Size(220, 21);
            this.resizeOnSendBox.TabIndex = 3;
            // 
            // failoverBox
            // 
            this.failoverBox.Location = new System.Drawing.Point(13, 78);
            this.failoverBox.Name = "failoverBox";
            this.failoverBox.Size = new System.Drawing.Size(300, 17);
            this.failoverBox.TabIndex = 4;
            this.failoverBox.Text = "Offer another way when the mail program fails";
            // 
            // smtpAccountsButton
            // 
            this.smtpAccountsButton.Image = null;
            this.smtpAccountsButton.Location = new System.Drawing.Point(390, 19);
            this.smtpAccountsButton.Name = "smtpAccountsButton";
            this.smtpAccountsButton.Size = new System.Drawing.Size(95, 22);
            this.smtpAccountsButton.SkinPath = "Buttons\\Form";
            this.smtpAccountsButton.TabIndex = 5;
            this.smtpAccountsButton.Text = "Accounts...";
            this.smtpAccountsButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.smtpAccountsButton.Click += new System.EventHandler(this.SmtpAccountsButton_Click);
            // 
            // GlobalConfigurationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mailGroup);
            this.Controls.Add(this.saveGroup);
            this.Controls.Add(this.generalGroup);
            this.Name = "GlobalConfigurationPanel";
            this.Size = new System.Drawing.Size(494, 400);
            ((System.ComponentModel.ISupportInitialize)(this.updateDaysBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.threadsBox)).EndInit();
            this.generalGroup.ResumeLayout(false);
            this.saveGroup.ResumeLayout(false);
            this.mailGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Dranefen.GUI.GroupBox generalGroup;
        private System.Windows.Forms.CheckBox checkForUpdatesBox;
        private System.Windows.Forms.CheckBox nonFinalVersionsBox;
        private System.Windows.Forms.Label updateDaysLabel;
        private System.Windows.Forms.NumericUpDown updateDaysBox;
        private System.Windows.Forms.Label threadsLabel;
        private System.Windows.Forms.NumericUpDown threadsBox;
        private System.Windows.Forms.CheckBox sameFolderTempBox;
        private System.Windows.Forms.CheckBox approveExitBox;
        private System.Windows.Forms.CheckBox showTipsBox;
        private System.Windows.Forms.CheckBox usageDataBox;
        private System.Windows.Forms.Label skinColorLabel;
        private System.Windows.Forms.Panel skinColorSample;
        private Dranefen.GUI.Button skinColorButton;
        private Dranefen.GUI.GroupBox saveGroup;
        private System.Windows.Forms.CheckBox askJpegQualityBox;
        private Dranefen.Global.JPEGQualityParamsPanel jpegQualityPanel;
        private Dranefen.GUI.GroupBox mailGroup;
        private System.Windows.Forms.Label sendMethodLabel;
        private System.Windows.Forms.ComboBox sendMethodBox;
        private System.Windows.Forms.Label resizeOnSendLabel;
        private System.Windows.Forms.ComboBox resizeOnSendBox;
        private System.Windows.Forms.CheckBox failoverBox;
        private Dranefen.GUI.Button smtpAccountsButton;

        #endregion
    }
}
