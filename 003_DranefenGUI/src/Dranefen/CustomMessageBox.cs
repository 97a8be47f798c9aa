/*
 * Implements a skinned modal message box that shows a message, an optional system icon, an
 * optional thumbnail, a heading check box and one of six button rows. Each property setter pushes
 * its value into the controls straight away. The Message setter sizes the form from the icon,
 * thumbnail and heading-panel state, so those should be set before Message, and Buttons before
 * DefaultButton. A click handler stores a DialogResultType and closes the form, and ShowDialog
 * returns that stored value once InvokeManager.ShowDialogForm returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Dranefen.Thumbnails;
using Dranefen.GUI;
using Dranefen.General;
using System.Media;

namespace Dranefen
{
	/// <summary>
	/// ToolboxItem(false) keeps this form out of the Windows Forms designer toolbox.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal sealed class CustomMessageBox : Dranefen.GUI.SkinnedForm, _CustomMessageBox
	{
		#region Vars
		private System.ComponentModel.IContainer components;
		private Dranefen.GUI.Button okButton;
		private Dranefen.GUI.Button abortButton, retryButton, ignoreButton;
		private Dranefen.GUI.Button okCancelOkButton, okCancelCancelButton;
		private Dranefen.GUI.Button retryCancelRetryButton, retryCancelCancelButton;
		private Dranefen.GUI.Button ynYesButton, ynNoButton;
		private Dranefen.GUI.Button ycnYesButton, ycnNoButton, ycnCancelButton;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		
		/// <summary>
		/// Sits in middlePanel; while it is checked, every button handler returns the "All" or
		/// "ToAll" variant of its result.
		/// </summary>
		private Dranefen.GUI.CheckBox heading_checkbox;
		private System.Windows.Forms.Panel iconPanel;
		
		/// <summary>
		/// Shows one HostedPanel at a time; the Buttons setter chooses which one, and OnResize lays
		/// out only that panel's buttons.
		/// </summary>
		private Dranefen.GUI.PanelsHost panelsHost;
		private Dranefen.GUI.HostedPanel okPanel;
		private Dranefen.GUI.HostedPanel abortRetryIgnorePanel;
		private Dranefen.GUI.HostedPanel okCancelPanel;
		private Dranefen.GUI.HostedPanel retryCancelPanel;
		private Dranefen.GUI.HostedPanel ynPanel;
		private Dranefen.GUI.HostedPanel ycnPanel;

		private System.Windows.Forms.Panel thumbnailPanel;
		private Dranefen.GUI.PictureBox thumbnailPictureBox;
		private System.Windows.Forms.Panel middlePanel;
		private System.Windows.Forms.Panel headingPanel;

		/// Stores text message to show
		private string message;
		/// Stores heading panel text
		private string heading;
		/// Stores value that shows what button user clicked
		private Dranefen.GUI.DialogResultType returnValue;
		/// Stores custom text for additional heading panel resulting check box
		private string headingCheckBoxText;
		/// Stores visibility of the heading panel
		private bool headingPanelVisible;
		/// Stores checck state for heading panel check box
		private bool headingCheckBoxChecked;
		/// Thumbnail image
		private Bitmap thumbnail;

		private MessageBoxButtons buttons;
		/// <summary>
		/// Button3 falls back to the first control when the selected panel has fewer than three
		/// buttons.
		/// </summary>
		private MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button3;
		private MessageBoxIcon icon;

		#endregion

		#region Constructor
		/// <summary>
		/// Creates new DialogForm
		/// </summary>
		public CustomMessageBox()
		{
			// Required for Windows Forms Designer support
			this.InitializeComponent();
		}
		#endregion

		#region Custom Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Designer Code
		/// <summary>
		/// Initializes component
		/// </summary>
		private void InitializeComponent() 
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.okButton = new Dranefen.GUI.Button();
			this.heading_checkbox = new Dranefen.GUI.CheckBox();
			this.panelsHost = new Dranefen.GUI.PanelsHost();
			this.okPanel = new Dranefen.GUI.HostedPanel();
			this.abortRetryIgnorePanel = new Dranefen.GUI.HostedPanel();
			this.abortButton = new Dranefen.GUI.Button();
			this.retryButton = new Dranefen.GUI.Button();
			this.ignoreButton = new Dranefen.GUI.Button();
			this.okCancelPanel = new Dranefen.GUI.HostedPanel();
			this.okCancelOkButton = new Dranefen.GUI.Button();
			this.okCancelCancelButton = new Dranefen.GUI.Button();
			this.retryCancelPanel = new Dranefen.GUI.HostedPanel();
			this.retryCancelRetryButton = new Dranefen.GUI.Button();
			this.retryCancelCancelButton = new Dranefen.GUI.Button();
			this.ynPanel = new Dranefen.GUI.HostedPanel();
			this.ynYesButton = new Dranefen.GUI.Button();
			this.ynNoButton = new Dranefen.GUI.Button();
			this.ycnPanel = new Dranefen.GUI.HostedPanel();
			this.ycnYesButton = new Dranefen.GUI.Button();
			this.ycnNoButton = new Dranefen.GUI.Button();
			this.ycnCancelButton = new Dranefen.GUI.Button();
			this.thumbnailPictureBox = new Dranefen.GUI.PictureBox();
			this.thumbnailPanel = new System.Windows.Forms.Panel();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.iconPanel = new System.Windows.Forms.Panel();
			this.middlePanel = new System.Windows.Forms.Panel();
			this.headingPanel = new System.Windows.Forms.Panel();
			this.ContainerPanel.SuspendLayout();
			this.panelsHost.SuspendLayout();
			this.okPanel.SuspendLayout();
			this.abortRetryIgnorePanel.SuspendLayout();
			this.okCancelPanel.SuspendLayout();
			this.retryCancelPanel.SuspendLayout();
			this.ynPanel.SuspendLayout();
			this.ycnPanel.SuspendLayout();
			this.thumbnailPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.iconPanel.SuspendLayout();
			this.middlePanel.SuspendLayout();
			this.headingPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.headingPanel);
			this.ContainerPanel.Controls.Add(this.iconPanel);
			this.ContainerPanel.Controls.Add(this.middlePanel);
			this.ContainerPanel.Controls.Add(this.thumbnailPanel);
			this.ContainerPanel.Controls.Add(this.panelsHost);
			this.ContainerPanel.Size = new System.Drawing.Size(260, 115);
			// 
			// messageLabel
			// 
			this.messageLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.messageLabel.AutoEllipsis = true;
			this.messageLabel.AutoSize = true;
			this.messageLabel.Location = new System.Drawing.Point(0, 26);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(49, 13);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = Crypto.DecryptStringANSI("OsRoBLPRDPRULQJ", "niriuqwerfcbvorp", "OkqIsftTjsHvfwJRPkrnlo");
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// okButton
			// 
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.okButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.okButton.Image = null;
			this.okButton.Location = new System.Drawing.Point(175, 5);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 22);
			this.okButton.SkinPath = "Buttons";
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// heading_checkbox
			// 
			this.heading_checkbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.heading_checkbox.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.heading_checkbox.Checked = false;
			this.heading_checkbox.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.heading_checkbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.heading_checkbox.Location = new System.Drawing.Point(4, 2);
			this.heading_checkbox.Name = "checkBox";
			this.heading_checkbox.Pushed = false;
			this.heading_checkbox.Size = new System.Drawing.Size(71, 17);
			this.heading_checkbox.SkinPath = "AppLayout.HeadingLabel";
			this.heading_checkbox.TabIndex = 2;
			this.heading_checkbox.Text = "Text";
			this.heading_checkbox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.heading_checkbox.ThreeState = false;
			// 
			// panelsHost
			// 
			this.panelsHost.Controls.Add(this.okPanel);
			this.panelsHost.Controls.Add(this.abortRetryIgnorePanel);
			this.panelsHost.Controls.Add(this.okCancelPanel);
			this.panelsHost.Controls.Add(this.retryCancelPanel);
			this.panelsHost.Controls.Add(this.ynPanel);
			this.panelsHost.Controls.Add(this.ycnPanel);
			this.panelsHost.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelsHost.Location = new System.Drawing.Point(0, 88);
			this.panelsHost.Name = "panelsHost";
			this.panelsHost.SelectedIndex = 1;
			this.panelsHost.SelectedPanel = this.abortRetryIgnorePanel;
			this.panelsHost.Size = new System.Drawing.Size(260, 27);
			this.panelsHost.TabIndex = 3;
			// 
			// okPanel
			// 
			this.okPanel.Controls.Add(this.okButton);
			this.okPanel.Image = null;
			this.okPanel.Location = new System.Drawing.Point(0, 0);
			this.okPanel.Name = "okPanel";
			this.okPanel.Size = new System.Drawing.Size(260, 27);
			this.okPanel.TabFontColor = System.Drawing.Color.Empty;
			this.okPanel.Text = "hostedPanel1";
			// 
			// abortRetryIgnorePanel
			// 
			this.abortRetryIgnorePanel.Controls.Add(this.abortButton);
			this.abortRetryIgnorePanel.Controls.Add(this.retryButton);
			this.abortRetryIgnorePanel.Controls.Add(this.ignoreButton);
			this.abortRetryIgnorePanel.Image = null;
			this.abortRetryIgnorePanel.Location = new System.Drawing.Point(0, 0);
			this.abortRetryIgnorePanel.Name = "abortRetryIgnorePanel";
			this.abortRetryIgnorePanel.Size = new System.Drawing.Size(260, 27);
			this.abortRetryIgnorePanel.TabFontColor = System.Drawing.Color.Empty;
			this.abortRetryIgnorePanel.Text = "hostedPanel2";
			// 
			// abortButton
			// 
			this.abortButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.abortButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.abortButton.Image = null;
			this.abortButton.Location = new System.Drawing.Point(13, 5);
			this.abortButton.Name = "abortButton";
			this.abortButton.Size = new System.Drawing.Size(80, 22);
			this.abortButton.SkinPath = "Buttons";
			this.abortButton.TabIndex = 0;
			this.abortButton.Text = Crypto.DecryptStringANSI("$Deruw~", "Abgrpe]-#*\"", "~VergFasd~");
			this.abortButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.abortButton.Click += new System.EventHandler(this.abortButton_Click);
			// 
			// retryButton
			// 
			this.retryButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.retryButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.retryButton.Image = null;
			this.retryButton.Location = new System.Drawing.Point(94, 5);
			this.retryButton.Name = "retryButton";
			this.retryButton.Size = new System.Drawing.Size(80, 22);
			this.retryButton.SkinPath = "Buttons";
			this.retryButton.TabIndex = 1;
			this.retryButton.Text = Crypto.DecryptStringANSI(">Ebwspb$&)", "Aczr|12,#&", ")khGjjk#");
			this.retryButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.retryButton.Click += new System.EventHandler(this.retryButton_Click);
			// 
			// ignoreButton
			// 
			this.ignoreButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ignoreButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ignoreButton.Image = null;
			this.ignoreButton.Location = new System.Drawing.Point(175, 5);
			this.ignoreButton.Name = "ignoreButton";
			this.ignoreButton.Size = new System.Drawing.Size(80, 22);
			this.ignoreButton.SkinPath = "Buttons";
			this.ignoreButton.TabIndex = 2;
			this.ignoreButton.Text = "Ignore";
			this.ignoreButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ignoreButton.Click += new EventHandler(delegate(object sender, EventArgs e)
				{
					if (CheckBoxChecked == true)
						returnValue = Dranefen.GUI.DialogResultType.IgnoreAll;
					else
						returnValue = Dranefen.GUI.DialogResultType.Ignore;
					Close();
				} );
			// 
			// okCancelPanel
			// 
			this.okCancelPanel.Controls.Add(this.okCancelOkButton);
			this.okCancelPanel.Controls.Add(this.okCancelCancelButton);
			this.okCancelPanel.Image = null;
			this.okCancelPanel.Location = new System.Drawing.Point(0, 0);
			this.okCancelPanel.Name = "okCancelPanel";
			this.okCancelPanel.Size = new System.Drawing.Size(260, 27);
			this.okCancelPanel.TabFontColor = System.Drawing.Color.Empty;
			this.okCancelPanel.Text = "hostedPanel1";
			// 
			// okCancelOkButton
			// 
			this.okCancelOkButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.okCancelOkButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.okCancelOkButton.Image = null;
			this.okCancelOkButton.Location = new System.Drawing.Point(94, 5);
			this.okCancelOkButton.Name = "okCancelOkButton";
			this.okCancelOkButton.Size = new System.Drawing.Size(80, 22);
			this.okCancelOkButton.SkinPath = "Buttons";
			this.okCancelOkButton.TabIndex = 0;
			this.okCancelOkButton.Text = "OK";
			this.okCancelOkButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.okCancelOkButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// okCancelCancelButton
			// 
			this.okCancelCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.okCancelCancelButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.okCancelCancelButton.Image = null;
			this.okCancelCancelButton.Location = new System.Drawing.Point(175, 5);
			this.okCancelCancelButton.Name = "okCancelCancelButton";
			this.okCancelCancelButton.Size = new System.Drawing.Size(80, 22);
			this.okCancelCancelButton.SkinPath = "Buttons";
			this.okCancelCancelButton.TabIndex = 1;
			this.okCancelCancelButton.Text = "Cancel";
			this.okCancelCancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.okCancelCancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// retryCancelPanel
			// 
			this.retryCancelPanel.Controls.Add(this.retryCancelRetryButton);
			this.retryCancelPanel.Controls.Add(this.retryCancelCancelButton);
			this.retryCancelPanel.Image = null;
			this.retryCancelPanel.Location = new System.Drawing.Point(0, 0);
			this.retryCancelPanel.Name = "retryCancelPanel";
			this.retryCancelPanel.Size = new System.Drawing.Size(260, 27);
			this.retryCancelPanel.TabFontColor = System.Drawing.Color.Empty;
			this.retryCancelPanel.Text = "hostedPanel2";
			// 
			// retryCancelRetryButton
			// 
			this.retryCancelRetryButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.retryCancelRetryButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.retryCancelRetryButton.Image = null;
			this.retryCancelRetryButton.Location = new System.Drawing.Point(94, 5);
			this.retryCancelRetryButton.Name = "retryCancelRetryButton";
			this.retryCancelRetryButton.Size = new System.Drawing.Size(80, 22);
			this.retryCancelRetryButton.SkinPath = "Buttons";
			this.retryCancelRetryButton.TabIndex = 0;
			this.retryCancelRetryButton.Text = Crypto.DecryptStringANSI(">Ebwspb$&)", "Aczr|12,#&", ")khGjjk#");
			this.retryCancelRetryButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.retryCancelRetryButton.Click += new System.EventHandler(this.retryButton_Click);
			// 
			// retryCancelCancelButton
			// 
			this.retryCancelCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.retryCancelCancelButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.retryCancelCancelButton.Image = null;
			this.retryCancelCancelButton.Location = new System.Drawing.Point(175, 5);
			this.retryCancelCancelButton.Name = "retryCancelCancelButton";
			this.retryCancelCancelButton.Size = new System.Drawing.Size(80, 22);
			this.retryCancelCancelButton.SkinPath = "Buttons";
			this.retryCancelCancelButton.TabIndex = 1;
			this.retryCancelCancelButton.Text = "Cancel";
			this.retryCancelCancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.retryCancelCancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ynPanel
			// 
			this.ynPanel.Controls.Add(this.ynYesButton);
			this.ynPanel.Controls.Add(this.ynNoButton);
			this.ynPanel.Image = null;
			this.ynPanel.Location = new System.Drawing.Point(0, 0);
			this.ynPanel.Name = "ynPanel";
			this.ynPanel.Size = new System.Drawing.Size(260, 27);
			this.ynPanel.TabFontColor = System.Drawing.Color.Empty;
			this.ynPanel.Text = "hostedPanel3";
			// 
			// ynYesButton
			// 
			this.ynYesButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ynYesButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ynYesButton.Image = null;
			this.ynYesButton.Location = new System.Drawing.Point(94, 5);
			this.ynYesButton.Name = "ynYesButton";
			this.ynYesButton.Size = new System.Drawing.Size(80, 22);
			this.ynYesButton.SkinPath = "Buttons";
			this.ynYesButton.TabIndex = 0;
			this.ynYesButton.Text = "Yes";
			this.ynYesButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ynYesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// ynNoButton
			// 
			this.ynNoButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ynNoButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ynNoButton.Image = null;
			this.ynNoButton.Location = new System.Drawing.Point(175, 5);
			this.ynNoButton.Name = "ynNoButton";
			this.ynNoButton.Size = new System.Drawing.Size(80, 22);
			this.ynNoButton.SkinPath = "Buttons";
			this.ynNoButton.TabIndex = 1;
			this.ynNoButton.Text = "No";
			this.ynNoButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ynNoButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// ycnPanel
			// 
			this.ycnPanel.Controls.Add(this.ycnYesButton);
			this.ycnPanel.Controls.Add(this.ycnNoButton);
			this.ycnPanel.Controls.Add(this.ycnCancelButton);
			this.ycnPanel.Image = null;
			this.ycnPanel.Location = new System.Drawing.Point(0, 0);
			this.ycnPanel.Name = "ycnPanel";
			this.ycnPanel.Size = new System.Drawing.Size(260, 27);
			this.ycnPanel.TabFontColor = System.Drawing.Color.Empty;
			this.ycnPanel.Text = "hostedPanel4";
			// 
			// ycnYesButton
			// 
			this.ycnYesButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ycnYesButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ycnYesButton.Image = null;
			this.ycnYesButton.Location = new System.Drawing.Point(13, 5);
			this.ycnYesButton.Name = "ycnYesButton";
			this.ycnYesButton.Size = new System.Drawing.Size(80, 22);
			this.ycnYesButton.SkinPath = "Buttons";
			this.ycnYesButton.TabIndex = 0;
			this.ycnYesButton.Text = "Yes";
			this.ycnYesButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ycnYesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// ycnNoButton
			// 
			this.ycnNoButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ycnNoButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ycnNoButton.Image = null;
			this.ycnNoButton.Location = new System.Drawing.Point(94, 5);
			this.ycnNoButton.Name = "ycnNoButton";
			this.ycnNoButton.Size = new System.Drawing.Size(80, 22);
			this.ycnNoButton.SkinPath = "Buttons";
			this.ycnNoButton.TabIndex = 1;
			this.ycnNoButton.Text = "No";
			this.ycnNoButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ycnNoButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// ycnCancelButton
			// 
			this.ycnCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ycnCancelButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.ycnCancelButton.Image = null;
			this.ycnCancelButton.Location = new System.Drawing.Point(175, 5);
			this.ycnCancelButton.Name = "ycnCancelButton";
			this.ycnCancelButton.Size = new System.Drawing.Size(80, 22);
			this.ycnCancelButton.SkinPath = "Buttons";
			this.ycnCancelButton.TabIndex = 2;
			this.ycnCancelButton.Text = "Cancel";
			this.ycnCancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ycnCancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// thumbnailPictureBox
			// 
			this.thumbnailPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.thumbnailPictureBox.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.thumbnailPictureBox.Image = null;
			this.thumbnailPictureBox.Location = new System.Drawing.Point(2, 4);
			this.thumbnailPictureBox.Name = "thumbnailPictureBox";
			this.thumbnailPictureBox.PictureHorizontalAlignment = Dranefen.Thumbnails.HorizontalAlignmentTypes.Center;
			this.thumbnailPictureBox.PictureVerticalAlignment = Dranefen.Thumbnails.VerticalAlignmentTypes.Center;
			this.thumbnailPictureBox.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.FitWithoutStretch;
			this.thumbnailPictureBox.Pushed = false;
			this.thumbnailPictureBox.SeparatorHeight = 10;
			this.thumbnailPictureBox.Size = new System.Drawing.Size(80, 80);
			this.thumbnailPictureBox.TabIndex = 4;
			this.thumbnailPictureBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.thumbnailPictureBox.TextBoxSize = new System.Drawing.Size(64, 13);
			// 
			// thumbnailPanel
			// 
			this.thumbnailPanel.Controls.Add(this.thumbnailPictureBox);
			this.thumbnailPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.thumbnailPanel.Location = new System.Drawing.Point(175, 0);
			this.thumbnailPanel.Name = "thumbnailPanel";
			this.thumbnailPanel.Size = new System.Drawing.Size(85, 88);
			this.thumbnailPanel.TabIndex = 5;
			this.thumbnailPanel.Visible = false;
			// 
			// iconPictureBox
			// 
			this.iconPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.iconPictureBox.Location = new System.Drawing.Point(4, 16);
			this.iconPictureBox.Name = "iconPictureBox";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 6;
			this.iconPictureBox.TabStop = false;
			// 
			// iconPanel
			// 
			this.iconPanel.Controls.Add(this.iconPictureBox);
			this.iconPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.iconPanel.Location = new System.Drawing.Point(0, 0);
			this.iconPanel.Name = "iconPanel";
			this.iconPanel.Size = new System.Drawing.Size(40, 65);
			this.iconPanel.TabIndex = 7;
			this.iconPanel.Visible = false;
			// 
			// middlePanel
			// 
			this.middlePanel.Controls.Add(this.heading_checkbox);
			this.middlePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.middlePanel.Location = new System.Drawing.Point(0, 65);
			this.middlePanel.Name = "middlePanel";
			this.middlePanel.Size = new System.Drawing.Size(175, 23);
			this.middlePanel.TabIndex = 8;
			// 
			// headingPanel
			// 
			this.headingPanel.Controls.Add(this.messageLabel);
			this.headingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.headingPanel.Location = new System.Drawing.Point(40, 0);
			this.headingPanel.Name = "headingPanel";
			this.headingPanel.Size = new System.Drawing.Size(135, 65);
			this.headingPanel.TabIndex = 5;
			// 
			// CustomMessageBox
			// 
			this.CanClose = false;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(270, 147);
			this.MaximumSize = new System.Drawing.Size(1290, 1001);
			this.MinimumSize = new System.Drawing.Size(270, 147);
			this.Name = "CustomMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ContainerPanel.ResumeLayout(false);
			this.panelsHost.ResumeLayout(false);
			this.okPanel.ResumeLayout(false);
			this.okPanel.PerformLayout();
			this.abortRetryIgnorePanel.ResumeLayout(false);
			this.abortRetryIgnorePanel.PerformLayout();
			this.okCancelPanel.ResumeLayout(false);
			this.okCancelPanel.PerformLayout();
			this.retryCancelPanel.ResumeLayout(false);
			this.retryCancelPanel.PerformLayout();
			this.ynPanel.ResumeLayout(false);
			this.ynPanel.PerformLayout();
			this.ycnPanel.ResumeLayout(false);
			this.ycnPanel.PerformLayout();
			this.thumbnailPanel.ResumeLayout(false);
			this.thumbnailPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.iconPanel.ResumeLayout(false);
			this.middlePanel.ResumeLayout(false);
			this.middlePanel.PerformLayout();
			this.headingPanel.ResumeLayout(false);
			this.headingPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region MessageBox Members

        public MessageBoxButtons Buttons
		{
			get
			{
				return buttons;
			}
			set
			{
				buttons = value;
				UpdateButtonsPanel();
			}
		}
        public MessageBoxDefaultButton DefaultButton
		{
			get
			{
				return defaultButton;
			}
			set
			{
				defaultButton = value;
				// Focuses a control of the panel selected now, so Buttons must already be set or
				// focus lands in the wrong row.
				SetDefaultFocus();
			}
		}
        public new MessageBoxIcon Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
				// Stop and Hand share Error's enum value, Warning shares Exclamation's, and
				// Asterisk shares Information's, so these labels cover them too; None passes an
				// empty array, which leaves the previous image in place.
				switch (icon)
				{
					case MessageBoxIcon.None:
						UpdateIconPictureBox(new object[0]);
						break;
					case MessageBoxIcon.Error:
						UpdateIconPictureBox(new object[] { System.Drawing.SystemIcons.Error.ToBitmap() });
						break;
					case MessageBoxIcon.Question:
						UpdateIconPictureBox(new object[] { System.Drawing.SystemIcons.Question.ToBitmap() });
						break;
					case MessageBoxIcon.Exclamation:
						UpdateIconPictureBox(new object[] { System.Drawing.SystemIcons.Exclamation.ToBitmap() });
						break;
					case MessageBoxIcon.Information:
						UpdateIconPictureBox(new object[] { System.Drawing.SystemIcons.Information.ToBitmap() });
						break;
				}
				iconPanel.Visible = (icon != MessageBoxIcon.None);
			}
		}
        public string CheckBoxText
		{
			get
			{
				return headingCheckBoxText;
			}
			set
			{
				headingCheckBoxText = value;
				heading_checkbox.Text = value;
			}
		}
        public string Caption
		{
			get
			{
				return heading;
			}
			set
			{
				heading = value;
				this.Text = value;
			}
		}
        public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
				
				// Let's resize form to fint biggest message row
				Size borderSize = new Size(this.Width - ContainerPanel.Width, this.Height - ContainerPanel.Height) ;

				borderSize.Height += panelsHost.Height;

				if (headingPanelVisible == true)
					borderSize.Height += middlePanel.Height;

				if (thumbnail != null)
					borderSize.Width += thumbnailPanel.Width;

				if (icon != MessageBoxIcon.None)
					borderSize.Width += iconPanel.Width;

				// An AutoSize label wraps at MaximumSize width, so with MaximumSize 1290 wide and
				// 135 of border the text wraps at 1155 pixels, and AutoEllipsis cuts text past the
				// height limit.
				messageLabel.MaximumSize = (MaximumSize - borderSize);
				messageLabel.Text = value;

				// The label has already auto-sized to the new text here, so adding the border
				// gives the form size that exactly fits it.
				Size sz = messageLabel.Size;
				sz += borderSize;

				// Check so that size is at least the minimum size
				if (sz.Height < MinimumSize.Height)
					sz.Height = MinimumSize.Height;

				if (sz.Width <= MinimumSize.Width)
					sz.Width = MinimumSize.Width;

				// Setting Size raises OnResize, which re-centres the buttons; afterwards a label
				// shorter than the 65-high icon panel is centred against it, e.g. a 13-high line
				// goes to y = (65 - 13) / 2 = 26.
				this.Size = sz;
				
				// If message consists only of one line, let's center it
				if (icon != MessageBoxIcon.None && messageLabel.Size.Height < iconPanel.Height)
					messageLabel.Location = new Point(messageLabel.Location.X, (iconPanel.Height - messageLabel.Height) / 2);
				else
					messageLabel.Location = new Point(messageLabel.Location.X, 0);

			}
		}
        public bool HeadingPanelVisible
		{
			get
			{
				return headingPanelVisible;
			}
			set
			{
				headingPanelVisible = value;

				// Unchecking when hidden stops an invisible box from turning clicks into "All"
				// results.
				if (value == false)
					heading_checkbox.Checked = false;

				middlePanel.Visible = value;
			}
		}
        public bool CheckBoxChecked
		{
			get
			{
				// Reads the control rather than headingCheckBoxChecked, so the user's own clicking
				// is reflected.
				return heading_checkbox.Checked;
			}
			set
			{
				headingCheckBoxChecked = value;
				heading_checkbox.Checked = value;
			}
		}
        public Bitmap Thumbnail
		{
			get
			{
				return thumbnail;
			}
			set
			{
				try
				{
					thumbnail = value;

					// Also changes MinimumSize, which the Message setter uses when it clamps the
					// size.
					UpdateThumbnailBox();

				}
				catch
				{
					throw;
				}	
			}
		}

        /// <summary>
        /// Hides Form.DialogResult and exposes the value that the click handlers stored.
        /// </summary>
        public new Dranefen.GUI.DialogResultType DialogResult
		{
			get
			{
				return returnValue;
			}
		}

        public new Dranefen.GUI.DialogResultType ShowDialog()
        {
            return ShowDialog(null);
        }
        public new Dranefen.GUI.DialogResultType ShowDialog(System.Windows.Forms.IWin32Window owner)
		{
			// returnValue is read only after this call returns, so it holds whatever the last
			// button handler stored.
			InvokeManager.ShowDialogForm(this, owner);

			return returnValue;
		}

		void _CustomMessageBox.ShowModal(System.Windows.Forms.IWin32Window owner)
		{
			// Runs the standard Form modal loop; the explicit interface keeps it off the public
			// surface of the class.
			base.ShowDialog(owner);
		}

		bool _CustomMessageBox.IsInvokeRequired()
		{
			return this.InvokeRequired;
		}

		private void UpdateButtonsPanel()
		{
			HostedPanel panel = null;

			// CancelButton makes Escape click that button: Ignore for AbortRetryIgnore, No for
			// YesNo, and nothing for OK or any unknown value.
			switch (buttons)
			{
				case MessageBoxButtons.AbortRetryIgnore:
					panel = abortRetryIgnorePanel;
					CancelButton = ignoreButton;
					break;
				case MessageBoxButtons.OKCancel:
					panel = okCancelPanel;
					CancelButton = okCancelCancelButton;
					break;
				case MessageBoxButtons.RetryCancel:
					panel = retryCancelPanel;
					CancelButton = retryCancelCancelButton;
					break;
				case MessageBoxButtons.YesNo:
					panel = ynPanel;
					CancelButton = ynNoButton;
					break;
				case MessageBoxButtons.YesNoCancel:
					panel = ycnPanel;
					CancelButton = ycnCancelButton;
					break;
				case MessageBoxButtons.OK:
				default:
					panel = okPanel;
					CancelButton = null;
					break;
			}

			this.panelsHost.SelectedPanel = panel;
			
			// The new panel's buttons still have their designer positions, so a relayout is
			// forced.
			OnResize(EventArgs.Empty);
		}
		private void SelectPanel(object[] args)
		{
			this.panelsHost.SelectedPanel = args[0] as Dranefen.GUI.HostedPanel;
		}
		/// <summary>
		/// Control indexes follow the order the buttons were added to each panel, e.g. abort,
		/// retry, ignore.
		/// </summary>
		private void SetDefaultFocus()
		{
			switch (defaultButton)
			{
				case MessageBoxDefaultButton.Button1:
					this.panelsHost.SelectedPanel.Controls[0].Focus();
					break;
				case MessageBoxDefaultButton.Button2:
					if (this.panelsHost.SelectedPanel.Controls.Count > 1)
						this.panelsHost.SelectedPanel.Controls[1].Focus();
					else
						this.panelsHost.SelectedPanel.Controls[0].Focus();
					break;
				case MessageBoxDefaultButton.Button3:
					if (this.panelsHost.SelectedPanel.Controls.Count > 2)
						this.panelsHost.SelectedPanel.Controls[2].Focus();
					else
						this.panelsHost.SelectedPanel.Controls[0].Focus();
					break;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Resize can occur before InitializeComponent assigns panelsHost, so the layout is
			// skipped then.
			if (this.panelsHost == null)
				return;
			System.Windows.Forms.Control.ControlCollection cs = panelsHost.SelectedPanel.Controls;
			if (cs.Count == 0)
				return;
			int gap = 2;
			// Treats every button as having the first one's width; three 80-wide buttons with gap
			// 2 take 246, so in the 260-wide host x starts at 7, y = (27 - 22) / 2 = 2, and the
			// buttons land at 7, 89 and 171.
			int width = (cs[0].Width + gap) * cs.Count;
			int x = (this.panelsHost.Width - width) / 2;
			int y = (this.panelsHost.Height - cs[0].Height) / 2;
			foreach (System.Windows.Forms.Control c in this.panelsHost.SelectedPanel.Controls)
			{
				c.Location = new System.Drawing.Point(x, y);
				x += c.Width + gap;
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Each handler follows this pattern: the check box picks the "All" variant, then Close
			// ends the modal loop.
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.OKAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.OK;
			Close();
		}
		private void abortButton_Click(object sender, System.EventArgs e)
		{
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.AbortAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.Abort;
			Close();
		}
		private void retryButton_Click(object sender, System.EventArgs e)
		{
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.RetryAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.Retry;
			Close();
		}
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.CancelAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.Cancel;
			Close();
		}
		private void yesButton_Click(object sender, System.EventArgs e)
		{
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.YesToAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.Yes;
			Close();
		}
		private void noButton_Click(object sender, System.EventArgs e)
		{
			if (CheckBoxChecked == true)
				returnValue = Dranefen.GUI.DialogResultType.NoToAll;
			else
				returnValue = Dranefen.GUI.DialogResultType.No;
			Close();
		}

		/// <summary>
		/// Plays the system sound that matches the icon; None or any unmatched value plays Beep.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			// Play requested sound
			if (icon == MessageBoxIcon.Error || icon == MessageBoxIcon.Stop || icon == MessageBoxIcon.Hand)
				System.Media.SystemSounds.Hand.Play();
			else if (icon == MessageBoxIcon.Question)
				System.Media.SystemSounds.Question.Play();
			else if (icon == MessageBoxIcon.Exclamation || icon == MessageBoxIcon.Warning)
				System.Media.SystemSounds.Exclamation.Play();
			else if (icon == MessageBoxIcon.Information || icon == MessageBoxIcon.Asterisk)
				System.Media.SystemSounds.Asterisk.Play();
			else
				System.Media.SystemSounds.Beep.Play();

			base.OnShown (e);
		}
		
		private void UpdateIconPictureBox(object[] args)
		{
			// An empty array leaves the current image, so setting Icon back to None only hides
			// iconPanel.
			if (args.Length > 0)
				this.iconPictureBox.Image = args[0] as System.Drawing.Bitmap;
		}	
		private void UpdateThumbnailBox()
		{
			if (this.thumbnail == null)
			{
				this.thumbnailPanel.Visible = false;
				// The minimum height drops to 120 without a thumbnail and rises to 140 with one,
				// replacing the designer's 270x147.
				this.MinimumSize = new Size(270, 120);
				return;
			}

			// Set thumbnail
			this.thumbnailPictureBox.Image = thumbnail;

			// Adjust form size and make thumbnail visible
			this.thumbnailPanel.Visible = true;
			this.MinimumSize = new Size(270, 140);
		}
		#endregion
	}
}
