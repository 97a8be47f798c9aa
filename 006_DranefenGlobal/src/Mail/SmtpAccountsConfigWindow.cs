/*
 * Hosts an SmtpAccountManager that fills the window, with two buttons below it. Save Changes calls
 * SaveAll and then closes with OK. The button labelled OK closes with Cancel and saves nothing, so
 * the DialogResult tells the caller whether changes were saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.GUI;
using Dranefen.Mail;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
	/// <summary>
	/// SmtpAccountsConfigWindow
	/// </summary>
	public class SmtpAccountsConfigWindow : SkinnedForm
	{
		private System.ComponentModel.IContainer components;
		private SmtpAccountManager accountManager;
		private System.Windows.Forms.Panel panel1;
		private Dranefen.GUI.Button ok_btn;
		private Dranefen.GUI.Button save_btn;

		public SmtpAccountsConfigWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// OK button was clicked so window is closed
		/// </summary>
		private void OKButtonClicked(object sender, System.EventArgs e)
		{
			// Cancel is reported even though the button reads OK, because this path does not save
			// the account changes.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.accountManager = new Dranefen.Mail.SmtpAccountManager();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ok_btn = new Dranefen.GUI.Button();
			this.save_btn = new Dranefen.GUI.Button();
			this.ContainerPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.accountManager);
			this.ContainerPanel.Controls.Add(this.panel1);
			this.ContainerPanel.Size = new System.Drawing.Size(390, 468);
			// 
			// accountManager
			// 
			this.accountManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.accountManager.Location = new System.Drawing.Point(0, 0);
			this.accountManager.Name = "accountManager";
			this.accountManager.Size = new System.Drawing.Size(390, 434);
			this.accountManager.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ok_btn);
			this.panel1.Controls.Add(this.save_btn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 434);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(390, 34);
			this.panel1.TabIndex = 1;
			// 
			// ok_btn
			// 
			this.ok_btn.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.ok_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ok_btn.Image = null;
			this.ok_btn.Location = new System.Drawing.Point(183, 7);
			this.ok_btn.Name = "ok_btn";
			this.ok_btn.Size = new System.Drawing.Size(80, 22);
			this.ok_btn.SkinPath = "Buttons\\Form";
			this.ok_btn.TabIndex = 1;
			this.ok_btn.Text = "OK";
			this.ok_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ok_btn.Click += new System.EventHandler(this.OKButtonClicked);
			// 
			// save_btn
			// 
			this.save_btn.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.save_btn.Image = null;
			this.save_btn.Location = new System.Drawing.Point(265, 7);
			this.save_btn.Name = "save_btn";
			this.save_btn.Size = new System.Drawing.Size(120, 22);
			this.save_btn.SkinPath = "Buttons\\Form";
			this.save_btn.TabIndex = 0;
			this.save_btn.Text = "Save Changes";
			this.save_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.save_btn.Click += new System.EventHandler(delegate(System.Object o, System.EventArgs e)
																{
		 															this.accountManager.SaveAll();
		 															
																	this.DialogResult = DialogResult.OK;
																	this.Close();
																});
			// 
			// SmtpAccountsConfigWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ok_btn;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(400, 500);
			this.Name = "SmtpAccountsConfigWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure SMTP Accounts";
			this.ContainerPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
