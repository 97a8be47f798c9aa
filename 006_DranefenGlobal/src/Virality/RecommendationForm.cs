/*
 * Lets the user recommend the product to a list of recipients, either by sending the
 * recommendation directly through Recommender or by having MessageGenerator build a subject and
 * body that open in the default mail client. Both workers report back through events that may
 * arrive on another thread. Each handler re-enters itself on the UI thread, resets the busy cursor
 * and the Send button, and on success sets DialogResult to OK and closes the form. Sender name,
 * email, message and panel visibility are loaded from MainApplication.Configuration and saved back
 * after each send or generate request. Cancelling or closing the form aborts both workers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Panel = System.Windows.Forms.Panel;
using Dranefen.GUI;
using Dranefen.GUI.Controls;
using Dranefen.General.Mail;
using Dranefen.Global.Mail;

namespace Dranefen.Global.Virality
{
	/// <summary>
	/// Lets the user recommend a product
	/// </summary>
	public class RecommendationForm : SkinnedForm
	{
		#region Private data
		/// <summary>
		/// Started by the Send button; its two result events are attached in the constructor.
		/// </summary>
		private Recommender recommender       = new Recommender();
		/// <summary>
		/// Started by the generate offer link; its results come back through OnMessageGenerated or
		/// OnMessageGenerationFailed.
		/// </summary>
		private MessageGenerator messageGen   = new MessageGenerator();
		private IContainer components;
		private EmailRecipentsEditor recipientsEditor;
		private Panel buttonsPanel;
		private Dranefen.GUI.Button btnCancel;
		private Dranefen.GUI.Button btnSend;
		private Dranefen.GUI.GroupBox gbxUser;
		private Dranefen.GUI.GroupBox gbxMessage;
		private TextBox txtRecommenderEmail;
		private Label lblRecommenderEmail;
		private TextBox txtRecommenderName;
		private Label lblRecommenderName;
		private TextBox txtMessage;
		private LinkLabel linkLabel1;
		private ControlHider ctrlHider;
		private Panel recommenderDetails;
		private Panel panel1;
		private Label expanderLabel;
		/// <summary>
		/// While the message box still holds this exact text, an empty message is passed to Send or
		/// Generate, and the text is not saved to configuration.
		/// </summary>
		private string promotionalMessage = Strings.DefaultRecommendationMessage;
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="RecommendationForm"/> class.
		/// </summary>
		public RecommendationForm()
		{
			// Must run first, because the event wiring and default loading below use controls
			// created here.
			InitializeComponent();	
			recommender.RecommendationSent		+= new EventHandler(OnRecommendationSent);
			recommender.RecommendationFailed	+= new EventHandler<RecommendationSendFailed>(OnRecommendationError);
			messageGen.MessageGenerated			+= new EventHandler<MessageGeneratedEventArgs>(OnMessageGenerated);
			messageGen.MessageGenerationFailed	+= new EventHandler<MessageGenerationFailedEventArgs>(OnMessageGenerationFailed);
            
            // Load default values of controls
			txtRecommenderName.Text  = MainApplication.Configuration.RecommenderName;
			txtRecommenderEmail.Text = MainApplication.Configuration.RecommenderEmail;
			txtMessage.Text          = MainApplication.Configuration.RecommenderMessage;
			// Setting Visible fires VisibleChanged, so expanderLabel's text matches the restored
			// state.
			recommenderDetails.Visible = MainApplication.Configuration.ShowRecommenderDetails;

			// set the default text of the promotional messag
			if (string.IsNullOrEmpty(txtMessage.Text))
				txtMessage.Text = promotionalMessage;			
		}

		private void OnMessageGenerationFailed(object sender, MessageGenerationFailedEventArgs e)
		{
			// Worker events may be raised off the UI thread, so the handler calls itself again
			// through Invoke before it touches any control.
			if (InvokeRequired)
			{
				Invoke(new EventHandler<MessageGenerationFailedEventArgs>(OnMessageGenerationFailed), sender, e); 
				return;
			}

			MsgBox.Show(String.Format(Strings.ErrorGeneratingMessage, e.Error ), Strings.ErrorGeneratingMessageCaption,
				MessageBoxButtons.OK, MessageBoxIcon.Error, this);

			lock (this)
			{
				// Undoes the busy state set when the request started, so the user can try again.
				Cursor      = Cursors.Default;
				btnSend.Enabled = true;
			}
		}

		private void OnMessageGenerated(object sender, MessageGeneratedEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<MessageGeneratedEventArgs>(OnMessageGenerated), sender, e); 
				return;
			}	

			// open a mail editor the using default email client, compose form is shown via GUI apis 
			// to allow any custom user settings implemented via gui apis to work
			MapiMailComposer mail = new MapiMailComposer(e.Subject, e.Body);
			// Modal, so the form closes only after the composer dialog returns.
			mail.ShowDialog();

			// mark process complete this must be done else a dialog is shown by caller 
			// when user exits via clicking close button
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnRecommendationError(object sender, RecommendationSendFailed e)
		{			
			if (InvokeRequired)
			{
				Invoke(new EventHandler<RecommendationSendFailed>(OnRecommendationError), sender, e); 
				return;
			}
			
			MsgBox.Show(String.Format(Strings.ErrorSendingEmail, e.Error ), Strings.ErrorSendingEmailCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Error, this);

			lock (this)
			{
				Cursor        = Cursors.Default;
				btnSend.Enabled = true;
			}
		}

		/// <summary>
		/// Shows confirmation, restores the Send button and records the recipients' addresses in
		/// GlobalConfiguration before closing.
		/// </summary>
		private void OnRecommendationSent(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler(OnRecommendationSent), sender, e); 
				return;
			}

			MsgBox.Show(Strings.YourMessageHaveBeenSend, Strings.InformationMessageCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Information, this);

			lock (this)
			{
				Cursor        = Cursors.Default;
				btnSend.Enabled = true; 
			}
			
            // Update condfiguration
			GlobalConfiguration.UpdateTypedAddresses(recipientsEditor.GetRecipients());
			
			// mark process complete this must be done else a dialog is shown by caller 
			// when user exits via clicking close button
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Runs right after a request starts rather than after it succeeds, so the entered values
		/// are kept even if sending later fails.
		/// </summary>
		private void SaveConfiguration()
		{
			// save the user supplied data in the config file 
			// for showing them at next bundle send session
			MainApplication.Configuration.RecommenderName  = txtRecommenderName.Text;
			MainApplication.Configuration.RecommenderEmail = txtRecommenderEmail.Text;
			// If the box still shows the default text, the stored message is left as it was. When
			// that stored message is empty, the constructor shows the default again next time.
			if(txtMessage.Text != promotionalMessage)
				MainApplication.Configuration.RecommenderMessage = txtMessage.Text;

			MainApplication.Configuration.ShowRecommenderDetails = recommenderDetails.Visible;
		}

		private void OnCancelClick(object sender, EventArgs e)
		{				
			// Aborting stops work in progress so that no result event arrives after the form has
			// closed.
			recommender.Abort();
			messageGen.Abort(); 
			DialogResult = DialogResult.Cancel;
			Close();			
		}

		/// <summary>
		/// Covers every way of closing, including the title bar, so both workers are always
		/// aborted.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			recommender.Abort();		
			messageGen.Abort();
			base.OnClosing(e);
		}

		/// <summary>
		/// Uses the same busy state as Send, but asks MessageGenerator for a subject and body
		/// instead of mailing the recipients itself.
		/// </summary>
		private void OnGetOffirGeneratorClick(object sender, LinkLabelLinkClickedEventArgs e)
		{	
			lock (this)
			{
				Cursor          = Cursors.AppStarting;
				btnSend.Enabled = false;
			}
			
			// get the recommneder name
			string senderName =  (string.IsNullOrEmpty(txtRecommenderName.Text)) ? 
					Strings.UnknownSender : txtRecommenderName.Text;
	  
			// retrieve the offer form provider
			messageGen.Generate(senderName, txtRecommenderEmail.Text, (txtMessage.Text == promotionalMessage) ? 
							String.Empty : txtMessage.Text, true);

			SaveConfiguration();
		}
	
		/// <summary>
		/// Attached to MouseUp; the Enter handler does the same for keyboard focus. Selecting the
		/// whole default text lets the first keystroke replace it.
		/// </summary>
		private void OnMessageGotFocus(object sender, MouseEventArgs e)
		{
			if(txtMessage.Text == promotionalMessage)
				txtMessage.SelectAll();
		}
		 
		private void OnRecommenderDetailsVisibleChanged(object sender, EventArgs e)
		{
			// The label's wording follows the panel as ctrlHider shows or hides it.
			expanderLabel.Text = (recommenderDetails.Visible) ? Strings.SenderInfoHide : Strings.SenderInfoShow;
		}

		#region parent Dispose override
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		#region code 
		/// <summary>
		/// triggers the components within the form to be intilaized, this method handles 
		/// the looks and feel of the form
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecommendationForm));
			this.gbxMessage = new Dranefen.GUI.GroupBox();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.btnCancel = new Dranefen.GUI.Button();
			this.btnSend = new Dranefen.GUI.Button();
			this.gbxUser = new Dranefen.GUI.GroupBox();
			this.txtRecommenderEmail = new System.Windows.Forms.TextBox();
			this.lblRecommenderEmail = new System.Windows.Forms.Label();
			this.txtRecommenderName = new System.Windows.Forms.TextBox();
			this.lblRecommenderName = new System.Windows.Forms.Label();
			this.recommenderDetails = new System.Windows.Forms.Panel();
			this.ctrlHider = new Dranefen.GUI.Controls.ControlHider();
			this.panel1 = new System.Windows.Forms.Panel();
			this.expanderLabel = new System.Windows.Forms.Label();
			this.recipientsEditor = new Dranefen.Global.Mail.EmailRecipentsEditor();
			this.ContainerPanel.SuspendLayout();
			this.gbxMessage.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.gbxUser.SuspendLayout();
			this.recommenderDetails.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// ContainerPanel
			this.ContainerPanel.Controls.Add(this.recipientsEditor);
			this.ContainerPanel.Controls.Add(this.panel1);
			this.ContainerPanel.Controls.Add(this.recommenderDetails);
			this.ContainerPanel.Controls.Add(this.buttonsPanel);
			this.ContainerPanel.Size = new System.Drawing.Size(490, 368);
			// gbxMessage
			this.gbxMessage.CaptionColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.gbxMessage.Controls.Add(this.txtMessage);
			this.gbxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxMessage.Location = new System.Drawing.Point(252, 0);
			this.gbxMessage.Name = "gbxMessage";
			this.gbxMessage.Size = new System.Drawing.Size(238, 74);
			this.gbxMessage.TabIndex = 2;
			this.gbxMessage.Text = "Email message";
			// txtMessage
			this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMessage.Location = new System.Drawing.Point(14, 18);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new System.Drawing.Size(208, 42);
			this.txtMessage.TabIndex = 0;
			this.txtMessage.Enter += delegate(object sender, EventArgs foo) { if(txtMessage.Text == promotionalMessage) txtMessage.SelectAll(); };
			this.txtMessage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMessageGotFocus);
			// buttonsPanel
			this.buttonsPanel.Controls.Add(this.linkLabel1);
			this.buttonsPanel.Controls.Add(this.btnCancel);
			this.buttonsPanel.Controls.Add(this.btnSend);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 338);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(490, 30);
			this.buttonsPanel.TabIndex = 2;
			// linkLabel1
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(7, 9);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(163, 13);
			this.linkLabel1.TabIndex = 2;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "generate offer";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnGetOffirGeneratorClick);
			// btnCancel
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = null;
			this.btnCancel.Location = new System.Drawing.Point(323, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 22);
			this.btnCancel.SkinPath = "global/buttons";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
			// btnSend
			this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnSend.Image = null;
			this.btnSend.Location = new System.Drawing.Point(406, 4);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(80, 22);
			this.btnSend.SkinPath = "global/buttons";
			this.btnSend.TabIndex = 0;
			this.btnSend.Text = "Send";
			this.btnSend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnSend.Click += new System.EventHandler(delegate(object sender, EventArgs foo) {
				lock (this)
				{
					Cursor = Cursors.AppStarting;
					btnSend.Enabled = false;
				}

				// get the recommneder name
				string senderName =  (string.IsNullOrEmpty(txtRecommenderName.Text)) ? 
							Strings.UnknownSender : txtRecommenderName.Text;
		
				// retrieve the offer form provider
				IList<RecipientData> addresses = recipientsEditor.GetRecipients();
				string[] rAddresses = null; 

				if (addresses != null)
				{
					rAddresses = new string[addresses.Count];
					int i = 0;					
					foreach (RecipientData recipient in addresses)
						rAddresses[i++] = recipient.Address;
				}

				// send the recommendation message email
				recommender.Send(senderName, txtRecommenderEmail.Text, 
								rAddresses, (txtMessage.Text == promotionalMessage) ? 
								String.Empty : txtMessage.Text, true);				 		

				// save configuration	  
				SaveConfiguration();
			});
			// gbxUser
			this.gbxUser.CaptionColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.gbxUser.Controls.Add(this.txtRecommenderEmail);
			this.gbxUser.Controls.Add(this.lblRecommenderEmail);
			this.gbxUser.Controls.Add(this.txtRecommenderName);
			this.gbxUser.Controls.Add(this.lblRecommenderName);
			this.gbxUser.Dock = System.Windows.Forms.DockStyle.Left;
			this.gbxUser.Location = new System.Drawing.Point(0, 0);
			this.gbxUser.Name = "gbxUser";
			this.gbxUser.Size = new System.Drawing.Size(252, 74);
			this.gbxUser.TabIndex = 0;
			this.gbxUser.Text = "Your details";
			// txtRecommenderEmail
			this.txtRecommenderEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtRecommenderEmail.Location = new System.Drawing.Point(50, 43);
			this.txtRecommenderEmail.Name = "txtRecommenderEmail";
			this.txtRecommenderEmail.Size = new System.Drawing.Size(192, 20);
			this.txtRecommenderEmail.TabIndex = 1;
			// lblRecommenderEmail
			this.lblRecommenderEmail.AutoSize = true;
			this.lblRecommenderEmail.Location = new System.Drawing.Point(10, 46);
			this.lblRecommenderEmail.Name = "lblRecommenderEmail";
			this.lblRecommenderEmail.Size = new System.Drawing.Size(35, 13);
			this.lblRecommenderEmail.TabIndex = 2;
			this.lblRecommenderEmail.Text = "Email";
			// txtRecommenderName
			this.txtRecommenderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)                         
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtRecommenderName.Location = new System.Drawing.Point(50, 20);
			this.txtRecommenderName.Name = "txtRecommenderName";
			this.txtRecommenderName.Size = new System.Drawing.Size(192, 20);
			this.txtRecommenderName.TabIndex = 0;
			// lblRecommenderName
			this.lblRecommenderName.AutoSize = true;
			this.lblRecommenderName.Location = new System.Drawing.Point(10, 24);
			this.lblRecommenderName.Name = "lblRecommenderName";
			this.lblRecommenderName.Size = new System.Drawing.Size(38, 13);
			this.lblRecommenderName.TabIndex = 0;
			this.lblRecommenderName.Text = "Name";
			// recommenderDetails
			this.recommenderDetails.Controls.Add(this.gbxMessage);
			this.recommenderDetails.Controls.Add(this.gbxUser);
			this.recommenderDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.recommenderDetails.Location = new System.Drawing.Point(0, 264);
			this.recommenderDetails.Name = "recommenderDetails";
			this.recommenderDetails.Size = new System.Drawing.Size(490, 74);
			this.recommenderDetails.TabIndex = 4;
			this.recommenderDetails.Visible = false;
			this.recommenderDetails.VisibleChanged += new System.EventHandler(this.OnRecommenderDetailsVisibleChanged);
			// ctrlHider
			this.ctrlHider.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ctrlHider.Control = this.recommenderDetails;
			this.ctrlHider.HideDirection = Dranefen.GUI.Controls.ControlHider.HideDirectionTypes.Up;
			this.ctrlHider.Image = ((System.Drawing.Image)(resources.GetObject("ctrlHider.Image")));
			this.ctrlHider.ImageAlignment = System.Drawing.StringAlignment.Center;
			this.ctrlHider.Location = new System.Drawing.Point(215, 15);
			this.ctrlHider.Name = "ctrlHider";
			this.ctrlHider.Size = new System.Drawing.Size(60, 9);
			this.ctrlHider.SkinPath = "global/fbTracker";
			this.ctrlHider.TabIndex = 5;
			this.ctrlHider.Text = "";
			this.ctrlHider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ctrlHider.TextTrimming = System.Drawing.StringTrimming.None;
			// panel1
			this.panel1.Controls.Add(this.ctrlHider);
			this.panel1.Controls.Add(this.expanderLabel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 236);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(490, 28);
			this.panel1.TabIndex = 6;
			// expanderLabel
			this.expanderLabel.Location = new System.Drawing.Point(188, 0);
			this.expanderLabel.Name = "expanderLabel";
            this.expanderLabel.Size = new System.Drawing.Size(115, 13);
			this.expanderLabel.TabIndex = 0;
			this.expanderLabel.Text = "Show sender info";
			this.expanderLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// recipientsEditor
			this.recipientsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.recipientsEditor.Location = new System.Drawing.Point(0, 0);
			this.recipientsEditor.Name = "recipientsEditor";
			this.recipientsEditor.ShowRecipientType = false;
            this.recipientsEditor.Size = new System.Drawing.Size(490, 236);
			this.recipientsEditor.TabIndex = 0;
			// RecommendationForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(500, 400);
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Name = "RecommendationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TwinBee trac recommendation";
            this.ContainerPanel.ResumeLayout(false);
			this.gbxMessage.ResumeLayout(false);
			this.gbxMessage.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.buttonsPanel.PerformLayout();
			this.gbxUser.ResumeLayout(false);
			this.gbxUser.PerformLayout();
			this.recommenderDetails.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion 
		#endregion
	}
}
