/*
 * Wraps an SmtpAccountsSelector in a modal window for choosing an outgoing SMTP account. Each
 * selection change copies the selected account into out_acc and enables Ok only when that account
 * is not null. Double-clicking an account or pressing Ok both go through AcceptButtonClicked,
 * which can save the account as the default in the configuration and then closes with OK. The
 * button named ok_btn is labelled Cancel and closes with Cancel. Callers read SelectedAccount
 * after the window closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.GUI;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
	/// <summary>
	/// SmtpAccountSelectionWindow
	/// </summary>
	public class SmtpAccountSelectionWindow : SkinnedForm
	{
		private System.ComponentModel.IContainer components;
		private SmtpAccountsSelector selector;
		private Dranefen.GUI.GroupBox use_box;
		private System.Windows.Forms.Panel panel1;
		private Dranefen.GUI.Button ok_btn;
		private Dranefen.GUI.Button release_btn;
		private SmtpAccount out_acc;
		
		public SmtpAccountSelectionWindow()
		{
			InitializeComponent();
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.ok_btn = new Dranefen.GUI.Button();
			this.release_btn = new Dranefen.GUI.Button();
			this.use_box = new Dranefen.GUI.GroupBox();
			this.selector = new Dranefen.Global.Mail.SmtpAccountsSelector();
			this.ContainerPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.use_box.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.use_box);
			this.ContainerPanel.Controls.Add(this.panel1);
			this.ContainerPanel.Size = new System.Drawing.Size(308, 402);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ok_btn);
			this.panel1.Controls.Add(this.release_btn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 372);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(308, 30);
			this.panel1.TabIndex = 1;
			// 
			// ok_btn
			// 
			this.ok_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ok_btn.Image = null;
			this.ok_btn.Location = new System.Drawing.Point(142, 4);
			this.ok_btn.Name = "ok_btn";
			this.ok_btn.Size = new System.Drawing.Size(80, 22);
			this.ok_btn.SkinPath = "Buttons\\Form";
			this.ok_btn.TabIndex = 0;
			this.ok_btn.Text = "Cancel";
			this.ok_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ok_btn.Click += new System.EventHandler(delegate(System.Object o, System.EventArgs e)
																{
																	this.DialogResult = DialogResult.Cancel;
																	this.Close();
																});
			// 
			// release_btn
			// 
			this.release_btn.Image = null;
			this.release_btn.Location = new System.Drawing.Point(224, 4);
			this.release_btn.Name = "release_btn";
			this.release_btn.Size = new System.Drawing.Size(80, 22);
			this.release_btn.SkinPath = "Buttons\\Form";
			this.release_btn.TabIndex = 0;
			this.release_btn.Text = "Ok";
			this.release_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.release_btn.Click += new System.EventHandler(this.AcceptButtonClicked);
			// 
			// use_box
			// 
			this.use_box.CaptionColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.use_box.Controls.Add(this.selector);
			this.use_box.Dock = System.Windows.Forms.DockStyle.Fill;
			this.use_box.Location = new System.Drawing.Point(0, 0);
			this.use_box.Name = "use_box";
			this.use_box.Size = new System.Drawing.Size(308, 372);
			this.use_box.TabIndex = 2;
			this.use_box.Text = "Outgoing mail should be sent;";
			// 
			// selector
			// 
			this.selector.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.selector.Location = new System.Drawing.Point(8, 17);
			this.selector.Name = "selector";
			this.selector.Size = new System.Drawing.Size(293, 349);
			this.selector.TabIndex = 0;
			this.selector.AccountDoubleClicked += new System.EventHandler(delegate(System.Object o, System.EventArgs e)
																							{
																								this.AcceptButtonClicked();
																							});
			this.selector.AccountSelectionChanged += new System.EventHandler(this.SelectionChanged);
			// 
			// SmtpAccountSelectionWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ok_btn;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(318, 434);
			this.Name = "SmtpAccountSelectionWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SMTP Account Selection";
			this.ContainerPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.use_box.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Double-click or the OK button was used... change the default account
		/// if the options box is checked and close the window, returning an OK button result.
		/// </summary>
		private void AcceptButtonClicked()
		{
			// out_acc holds the account from the most recent SelectionChanged, not a fresh read of
			// the selector.
			if( this.selector.UseAsDefault )
				MainApplication.Configuration.DefaultEmailAccount = this.out_acc;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// OK button is enabled only if an account is selected
		/// </summary>
		private void SelectionChanged(object sender, EventArgs e)
		{
			// Ok stays disabled while nothing is selected. out_acc is updated on every change, so
			// it becomes null again when the selection is cleared.
			this.release_btn.Enabled = this.selector.SelectedAccount != null;
			
			this.out_acc = this.selector.SelectedAccount;
		}
		
		/// <summary>
		/// OK button was clicked
		/// </summary>
		private void AcceptButtonClicked(object sender, EventArgs e)
		{
			// Forwards to the parameterless overload that the double-click handler also uses, so
			// both paths behave the same.
			this.AcceptButtonClicked();
		}

		/// <summary>
		/// The selected account.
		/// </summary>
		public SmtpAccount SelectedAccount { get { return this.out_acc; } }
	}
}
