using System;
using System.Windows.Forms;

using Dranefen.GUI;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Signs in to Box.net: asks the service for a ticket, lets the user authorize it on the
	/// service's sign-in page (the link opens it in the web browser) and, on Continue, exchanges
	/// the ticket for an auth token. Closes with OK and AuthToken set once that succeeds.
	/// </summary>
	public class AuthenticationDialog : SkinnedForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblinfo;
		private System.Windows.Forms.LinkLabel lnkauth;
		private Dranefen.GUI.Button btcontinue;
		private Dranefen.GUI.Button btcancel;

		private BoxNetConnector _boxNetConn;
		private string _ticket;

		public AuthenticationDialog()
		{
			InitializeComponent();

			// no token yet: ticket and token requests are sent without one
			_boxNetConn = new BoxNetConnector(BoxNetConfiguration.ApiKey, null);
		}

		/// <summary>
		/// The token obtained (set when the dialog closes with OK).
		/// </summary>
		public AuthToken AuthToken { get; private set; }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblinfo = new System.Windows.Forms.Label();
			this.lnkauth = new System.Windows.Forms.LinkLabel();
			this.btcontinue = new Dranefen.GUI.Button();
			this.btcancel = new Dranefen.GUI.Button();
			this.ContainerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.lblinfo);
			this.ContainerPanel.Controls.Add(this.lnkauth);
			this.ContainerPanel.Controls.Add(this.btcontinue);
			this.ContainerPanel.Controls.Add(this.btcancel);
			this.ContainerPanel.Size = new System.Drawing.Size(483, 96);
			// 
			// lblinfo
			// 
			this.lblinfo.Location = new System.Drawing.Point(6, 8);
			this.lblinfo.Name = "lblinfo";
			this.lblinfo.Size = new System.Drawing.Size(470, 30);
			this.lblinfo.TabIndex = 0;
			this.lblinfo.Text = "Sign in to your Box.net account on the page below (it opens in your web browser), then press Continue.";
			// 
			// lnkauth
			// 
			this.lnkauth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lnkauth.Location = new System.Drawing.Point(6, 42);
			this.lnkauth.Name = "lnkauth";
			this.lnkauth.Size = new System.Drawing.Size(470, 16);
			this.lnkauth.TabIndex = 1;
			this.lnkauth.TabStop = true;
			this.lnkauth.Text = "Connecting to Box.net...";
			this.lnkauth.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.lnkauth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkauth_LinkClicked);
			// 
			// btcontinue
			// 
			this.btcontinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btcontinue.Enabled = false;
			this.btcontinue.Image = null;
			this.btcontinue.Location = new System.Drawing.Point(309, 68);
			this.btcontinue.Name = "btcontinue";
			this.btcontinue.Size = new System.Drawing.Size(80, 22);
			this.btcontinue.SkinPath = global::Dranefen.BoxNetServices.Resources.sttL2;
			this.btcontinue.TabIndex = 2;
			this.btcontinue.Text = "&Continue";
			this.btcontinue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btcontinue.Click += new EventHandler(this.btcontinue_Click);
			// 
			// btcancel
			// 
			this.btcancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btcancel.Image = null;
			this.btcancel.Location = new System.Drawing.Point(395, 68);
			this.btcancel.Name = "btcancel";
			this.btcancel.Size = new System.Drawing.Size(80, 22);
			this.btcancel.SkinPath = global::Dranefen.BoxNetServices.Resources.sttL2;
			this.btcancel.TabIndex = 3;
			this.btcancel.Text = "C&ancel";
			this.btcancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btcancel.Click += new EventHandler(this.btcancel_Click);
			// 
			// AuthenticationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(493, 128);
			this.Name = "AuthenticationDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sign in to Box.net";
			this.ContainerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gets the ticket and shows its sign-in address; a failure closes the dialog as cancelled.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			try
			{
				_ticket = _boxNetConn.GetTicket();
			}
			catch (Exception ex)
			{
				MsgBox.Show(string.Format("Failed to connect to Box.net.\n{0}", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}

			lnkauth.Text = _boxNetConn.GetAuthUrl(_ticket);
			lnkauth.LinkArea = new LinkArea(0, lnkauth.Text.Length);
			btcontinue.Enabled = true;
		}

		private void lnkauth_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_ticket == null)
				return;
			try
			{
				System.Diagnostics.Process.Start(lnkauth.Text);
			}
			catch (Exception ex)
			{
				MsgBox.Show(string.Format("Failed to open a web browser on the sign-in page.\n{0}", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			}
		}

		/// <summary>
		/// Exchanges the ticket for a token; while the ticket is not authorized yet the service's
		/// message is shown and the dialog stays open.
		/// </summary>
		private void btcontinue_Click(object sender, EventArgs e)
		{
			try
			{
				AuthToken = _boxNetConn.GetAuthToken(_ticket);
			}
			catch (Exception ex)
			{
				MsgBox.Show(string.Format("Sign-in failed.\n{0}", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				return;
			}

			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btcancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
