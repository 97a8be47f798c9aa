/*
 * A registration dialog that works in one of two modes, chosen once when the form is built.
 * PreFillForm checks the controller's licence. If that licence is valid, it shows the licence
 * read-only and turns the Activate button into a remove action. Otherwise it clears the fields for
 * a new activation. The Activate click handler reads m_IsRemovingExisting to decide which of the
 * two actions to run.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.ComponentModel;
using Dranefen.General;
using Dranefen.General.Web;
using Dranefen.GUI;
using Dranefen.Properties;

namespace Dranefen.Global.Licensing
{
	/// <summary>
	/// Provides a form where user can register by serial key and product name
	/// </summary>
	public class RegistrationForm : SkinnedForm
	{
		/// <summary>
		/// Set by PreFillForm and read by the Activate click handler: true means the button removes
		/// the current licence instead of activating a new one.
		/// </summary>
		private bool m_IsRemovingExisting;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label m_ClientLastNameLabel;
		private System.Windows.Forms.TextBox m_ClientLastNameTextBox;
		private System.Windows.Forms.Label m_ClientFirstNameLabel;
		private System.Windows.Forms.TextBox m_ClientFirstNameTextBox;
		private Dranefen.GUI.Button m_ActivateButton;
		private System.Windows.Forms.TextBox m_SerialKeyTextbox;
		private System.Windows.Forms.Label m_SerialKeyLabel;
		private System.Windows.Forms.TextBox m_ClientEmailTextbox;
		private System.Windows.Forms.Label m_ClientEmailLabel;
		private Dranefen.GUI.Button m_CancelButton;
		private System.Windows.Forms.PictureBox m_Banner;
		private Dranefen.GUI.GroupBox m_DetailsGroupBox;
		private System.Windows.Forms.LinkLabel m_OpenUrlLink;

		/// <summary>
		/// Gets the data about the product the form asks to register
		/// </summary>
		public ProductData Product { get; private set; }

		/// <summary>
		/// Gets the attached licensing controller
		/// </summary>
		/// <value>Can be null reference!</value>
		public LicensingController Controller { get; private set; }

		/// <summary>
		/// A form that registers the product through the controller, showing the controller's
		/// licence when there is one.
		/// </summary>
		public RegistrationForm(ProductData product, LicensingController controller)
		{
			this.Product = product;
			this.Controller = controller;
			// Must run before PreFillForm, because PreFillForm writes to the controls created
			// here. Controller must also already be set, because PreFillForm reads it.
			InitializeComponent();
			PreFillForm();
		}

		/// <summary>
		/// Pre-fills the form with the data and license 
		/// </summary>
		private void PreFillForm()
		{
			// The checks run left to right, so a null controller or a null licence stops the test
			// before Valid is read.
			if (Controller != null && Controller.License != null && Controller.License.Valid)
			{
				SerialBasedLicense License = Controller.License;
				
				m_ClientFirstNameTextBox.Text = License.Client.FirstName;
				m_ClientFirstNameTextBox.ReadOnly = true;
				m_ClientLastNameTextBox.Text = License.Client.LastName;
				m_ClientLastNameTextBox.ReadOnly = true;
				m_ClientEmailTextbox.Text = License.Client.Email;
				m_ClientEmailTextbox.ReadOnly = true;
				m_SerialKeyTextbox.Text = License.SerialKey;
				m_SerialKeyTextbox.ReadOnly = true;

				m_ActivateButton.Text = "Remove License";
				m_CancelButton.Text = "OK";
				m_IsRemovingExisting = true;

				m_OpenUrlLink.Visible = false;
			}
			else
			{
				m_ClientFirstNameTextBox.Text = String.Empty;
				m_ClientFirstNameTextBox.ReadOnly = false;
				m_ClientLastNameTextBox.Text = String.Empty;
				m_ClientLastNameTextBox.ReadOnly = false;
				m_ClientEmailTextbox.Text = String.Empty;
				m_ClientEmailTextbox.ReadOnly = false;
				m_SerialKeyTextbox.Text = String.Empty;
				m_SerialKeyTextbox.ReadOnly = false;

				// Outside trial mode the cancel button reads "Exit". In trial mode it reads
				// "Trial".
				m_CancelButton.Text = (MainApplication.Configuration.InTrialMode ? "Trial" : "Exit");
				m_ActivateButton.Text = "Activate";

                #region Link
                m_OpenUrlLink.Visible = true;
                if(!MainApplication.Configuration.InTrialMode)
                    m_OpenUrlLink.Text = "Free trial available. Get one today!";
                else
                    m_OpenUrlLink.Text = String.Format("Free trial - {0} days left. Get your own license to remove watermark nagscreen!", MainApplication.Configuration.DaysLeftForTrial);
                // Only the last eight characters of the text act as the link. For example, the
                // 36-character non-trial text gives LinkArea(28, 8).
                m_OpenUrlLink.LinkArea = new LinkArea(m_OpenUrlLink.Text.Length - 8, 8);
			    #endregion

                m_IsRemovingExisting = false;
			}
		}

		#region Form Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// The Activate handler either asks to confirm the removal, or builds a licence from the
		/// text boxes and calls Controller.ActivateLicense. On an InvalidLicenseException it only
		/// shows the reason, so the form stays open for a retry.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_ClientLastNameLabel = new System.Windows.Forms.Label();
            this.m_ClientFirstNameTextBox = new System.Windows.Forms.TextBox();
            this.m_ClientLastNameTextBox = new System.Windows.Forms.TextBox();
            this.m_ClientFirstNameLabel = new System.Windows.Forms.Label();
            this.m_ClientEmailTextbox = new System.Windows.Forms.TextBox();
            this.m_ClientEmailLabel = new System.Windows.Forms.Label();
            this.m_SerialKeyTextbox = new System.Windows.Forms.TextBox();
            this.m_SerialKeyLabel = new System.Windows.Forms.Label();
            this.m_ActivateButton = new Dranefen.GUI.Button();
            this.m_CancelButton = new Dranefen.GUI.Button();
            this.m_Banner = new System.Windows.Forms.PictureBox();
            this.m_DetailsGroupBox = new Dranefen.GUI.GroupBox();
            this.m_OpenUrlLink = new System.Windows.Forms.LinkLabel();
            this.ContainerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Banner)).BeginInit();
            this.m_DetailsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.m_OpenUrlLink);
            this.ContainerPanel.Controls.Add(this.m_DetailsGroupBox);
            this.ContainerPanel.Controls.Add(this.m_Banner);
            this.ContainerPanel.Controls.Add(this.m_CancelButton);
            this.ContainerPanel.Controls.Add(this.m_ActivateButton);
            this.ContainerPanel.Size = new System.Drawing.Size(359, 173);
            // 
            // m_ClientLastNameLabel
            // 
            this.m_ClientLastNameLabel.AutoSize = true;
            this.m_ClientLastNameLabel.Location = new System.Drawing.Point(11, 22);
            this.m_ClientLastNameLabel.Name = "m_ClientLastNameLabel";
            this.m_ClientLastNameLabel.Size = new System.Drawing.Size(62, 13);
            this.m_ClientLastNameLabel.TabIndex = 0;
            this.m_ClientLastNameLabel.Text = "First name:";
            // 
            // m_ClientFirstNameTextBox
            // 
            this.m_ClientFirstNameTextBox.Location = new System.Drawing.Point(71, 18);
            this.m_ClientFirstNameTextBox.Name = "m_ClientFirstNameTextBox";
            this.m_ClientFirstNameTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_ClientFirstNameTextBox.TabIndex = 0;
            // 
            // m_ClientLastNameTextBox
            // 
            this.m_ClientLastNameTextBox.Location = new System.Drawing.Point(244, 18);
            this.m_ClientLastNameTextBox.Name = "m_ClientLastNameTextBox";
            this.m_ClientLastNameTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_ClientLastNameTextBox.TabIndex = 1;
            // 
            // m_ClientFirstNameLabel
            // 
            this.m_ClientFirstNameLabel.AutoSize = true;
            this.m_ClientFirstNameLabel.Location = new System.Drawing.Point(177, 22);
            this.m_ClientFirstNameLabel.Name = "m_ClientFirstNameLabel";
            this.m_ClientFirstNameLabel.Size = new System.Drawing.Size(61, 13);
            this.m_ClientFirstNameLabel.TabIndex = 2;
            this.m_ClientFirstNameLabel.Text = "Last name:";
            // 
            // m_ClientEmailTextbox
            // 
            this.m_ClientEmailTextbox.Location = new System.Drawing.Point(71, 40);
            this.m_ClientEmailTextbox.Name = "m_ClientEmailTextbox";
            this.m_ClientEmailTextbox.Size = new System.Drawing.Size(273, 20);
            this.m_ClientEmailTextbox.TabIndex = 2;
            // 
            // m_ClientEmailLabel
            // 
            this.m_ClientEmailLabel.AutoSize = true;
            this.m_ClientEmailLabel.Location = new System.Drawing.Point(11, 44);
            this.m_ClientEmailLabel.Name = "m_ClientEmailLabel";
            this.m_ClientEmailLabel.Size = new System.Drawing.Size(35, 13);
            this.m_ClientEmailLabel.TabIndex = 4;
            this.m_ClientEmailLabel.Text = "Email:";
            // 
            // m_SerialKeyTextbox
            // 
            this.m_SerialKeyTextbox.Location = new System.Drawing.Point(71, 62);
            this.m_SerialKeyTextbox.Name = "m_SerialKeyTextbox";
            this.m_SerialKeyTextbox.Size = new System.Drawing.Size(273, 20);
            this.m_SerialKeyTextbox.TabIndex = 3;
            // 
            // m_SerialKeyLabel
            // 
            this.m_SerialKeyLabel.AutoSize = true;
            this.m_SerialKeyLabel.Location = new System.Drawing.Point(11, 66);
            this.m_SerialKeyLabel.Name = "m_SerialKeyLabel";
            this.m_SerialKeyLabel.Size = new System.Drawing.Size(37, 13);
            this.m_SerialKeyLabel.TabIndex = 6;
            this.m_SerialKeyLabel.Text = "Serial:";
            // 
            // m_ActivateButton
            // 
            this.m_ActivateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActivateButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.m_ActivateButton.Image = null;
            this.m_ActivateButton.Location = new System.Drawing.Point(275, 147);
            this.m_ActivateButton.Name = "m_ActivateButton";
            this.m_ActivateButton.Size = new System.Drawing.Size(80, 22);
            this.m_ActivateButton.SkinPath = "System_Default/Button.xml";
            this.m_ActivateButton.TabIndex = 0;
            this.m_ActivateButton.Text = "Activate";
            this.m_ActivateButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_ActivateButton.Click += new System.EventHandler(delegate(object sender, System.EventArgs e)
            {
                Cursor = Cursors.WaitCursor;
				if (m_IsRemovingExisting)
				{
					DialogResultType Result = MsgBox.Show("Do you really intend to remove the current licence?", "Removing live license is not recommended.", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, this);

					if (Result == DialogResultType.Yes) Controller.RemoveLicense();

					base.DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					try
					{
						SerialBasedLicense License = new SerialBasedLicense(Product, 
							new ClientData(
								m_ClientFirstNameTextBox.Text,
								m_ClientLastNameTextBox.Text,
								m_ClientEmailTextbox.Text), 
							new HardwareLockData());
					
						Controller.ActivateLicense(License, m_SerialKeyTextbox.Text);
						MsgBox.Show(String.Format("{0} is now registered.", Product.Name), "Registration succeed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, this);
						
						base.DialogResult = DialogResult.OK;
						Close();
					}
					catch(InvalidLicenseException ex)
					{
						MsgBox.Show(String.Format("Validation of {0} failed. \nReason: '{1}'", Product.Name, ex.Message), "Validation error!", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
					}
				}

				Cursor = Cursors.Default;
            });
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CancelButton.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.m_CancelButton.Image = null;
            this.m_CancelButton.Location = new System.Drawing.Point(193, 147);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(80, 22);
            this.m_CancelButton.SkinPath = "System_Default/Button.xml";
            this.m_CancelButton.TabIndex = 1;
            this.m_CancelButton.Text = "OK";
            this.m_CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_CancelButton.Click += new System.EventHandler(delegate(object sender, System.EventArgs e)
            {
            	base.DialogResult = DialogResult.Cancel;
            	Close();
            });
            // 
            // m_Banner
            // 
            this.m_Banner.Image = (System.Drawing.Image)Resources.Image_LicenceBanner;
            this.m_Banner.Location = new System.Drawing.Point(117, 1);
            this.m_Banner.Name = "m_LicenceBanner";
            this.m_Banner.Size = new System.Drawing.Size(133, 43);
            this.m_Banner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_Banner.TabIndex = 10;
            this.m_Banner.TabStop = false;
            // 
            // m_DetailsGroupBox
            // 
            this.m_DetailsGroupBox.CaptionColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientLastNameLabel);
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientFirstNameTextBox);
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientFirstNameLabel);
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientLastNameTextBox);
            this.m_DetailsGroupBox.Controls.Add(this.m_SerialKeyTextbox);
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientEmailLabel);
            this.m_DetailsGroupBox.Controls.Add(this.m_SerialKeyLabel);
            this.m_DetailsGroupBox.Controls.Add(this.m_ClientEmailTextbox);
            this.m_DetailsGroupBox.Location = new System.Drawing.Point(1, 49);
            this.m_DetailsGroupBox.Name = "m_DetailsGroupBox";
            this.m_DetailsGroupBox.Size = new System.Drawing.Size(358, 93);
            this.m_DetailsGroupBox.TabIndex = 11;
            this.m_DetailsGroupBox.Text = "Details";
            // 
            // m_OpenUrlLink
            // 
            this.m_OpenUrlLink.ForeColor = System.Drawing.Color.Red;
            this.m_OpenUrlLink.LinkArea = new System.Windows.Forms.LinkArea(23, 8);
            this.m_OpenUrlLink.Location = new System.Drawing.Point(3, 151);
            this.m_OpenUrlLink.Name = "m_OpenUrlLink";
            this.m_OpenUrlLink.Size = new System.Drawing.Size(184, 18);
            this.m_OpenUrlLink.TabIndex = 2;
            this.m_OpenUrlLink.TabStop = true;
            this.m_OpenUrlLink.Text = "Free trial available. Get one today!";
            this.m_OpenUrlLink.UseCompatibleTextRendering = true;
            this.m_OpenUrlLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(
               (delegate(object sender, LinkLabelLinkClickedEventArgs e)
               {
                   try
                   {
                       System.Diagnostics.Process.Start(Resources.URL_WebShop);
                   }
                   catch { }
               }));
            // 
            // RegistrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanClose = false;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(369, 205);
            this.Name = "RegistrationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Product Registration";
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Banner)).EndInit();
            this.m_DetailsGroupBox.ResumeLayout(false);
            this.m_DetailsGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
