/*
 * Shows a dialog that asks how pictures should be resized. Checking custom_if enables main_panel
 * and its three size options, and checking custom_else disables it. SelectedSizeType reads the
 * radio buttons to get a CustomSizes value, and SelectedSize turns that value into pixel
 * dimensions through GetImageSize. When OK is clicked with always_chk ticked, the choice is stored
 * in MainApplication.Configuration.ResizeOnSendChoice before the dialog closes with an OK result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Dranefen.GUI;

namespace Dranefen.Global.Mail
{
	/// <summary>
	/// Summary description for ResizeImagesDialog.
	/// </summary>
	public class ResizeImagesDialog : SkinnedForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel main_panel;
		private Dranefen.GUI.Button cancel_btn;
		private Dranefen.GUI.Button ok_btn;
		private Dranefen.GUI.RadioButton custom_alt;
		private Dranefen.GUI.RadioButton custom_lg;
		private Dranefen.GUI.RadioButton original_size;
		private Dranefen.GUI.RadioButton custom_if;
		private Dranefen.GUI.RadioButton custom_else;
		private Dranefen.GUI.CheckBox always_chk;

		public ResizeImagesDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{	
			if (disposing)	if (components != null) components.Dispose();
			
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.main_panel = new System.Windows.Forms.Panel();
			this.always_chk = new Dranefen.GUI.CheckBox();
			this.custom_else = new Dranefen.GUI.RadioButton();
			this.custom_if = new Dranefen.GUI.RadioButton();
			this.ok_btn = new Dranefen.GUI.Button();
			this.cancel_btn = new Dranefen.GUI.Button();
			this.custom_lg = new Dranefen.GUI.RadioButton();
			this.original_size = new Dranefen.GUI.RadioButton();
			this.custom_alt = new Dranefen.GUI.RadioButton();
			this.ContainerPanel.SuspendLayout();
			this.main_panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.always_chk);
			this.ContainerPanel.Controls.Add(this.custom_if);
			this.ContainerPanel.Controls.Add(this.custom_else);
			this.ContainerPanel.Controls.Add(this.cancel_btn);
			this.ContainerPanel.Controls.Add(this.ok_btn);
			this.ContainerPanel.Controls.Add(this.main_panel);
			this.ContainerPanel.Size = new System.Drawing.Size(311, 151);
			// 
			// main_panel
			// 
			this.main_panel.Controls.Add(this.custom_lg);
			this.main_panel.Controls.Add(this.original_size);
			this.main_panel.Controls.Add(this.custom_alt);
			this.main_panel.Location = new System.Drawing.Point(24, 24);
			this.main_panel.Name = "main_panel";
			this.main_panel.Size = new System.Drawing.Size(138, 62);
			this.main_panel.TabIndex = 2;
			// 
			// ok_btn
			// 
			this.ok_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ok_btn.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.ok_btn.Image = null;
			this.ok_btn.Location = new System.Drawing.Point(226, 107);
			this.ok_btn.Name = "ok_btn";
			this.ok_btn.Size = new System.Drawing.Size(80, 22);
			this.ok_btn.SkinPath = "Buttons\\Form";
			this.ok_btn.TabIndex = 0;
			this.ok_btn.Text = "OK";
			this.ok_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ok_btn.Click += new System.EventHandler(this.OKButtonClicked);
			// 
			// cancel_btn
			// 
			this.cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancel_btn.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel_btn.Image = null;
			this.cancel_btn.Location = new System.Drawing.Point(144, 107);
			this.cancel_btn.Name = "cancel_btn";
			this.cancel_btn.Size = new System.Drawing.Size(80, 22);
			this.cancel_btn.SkinPath = "Buttons\\Form";
			this.cancel_btn.TabIndex = 4;
			this.cancel_btn.Text = "Cancel";
			this.cancel_btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cancel_btn.Click += new System.EventHandler(this.CancelButtonClicked);
			// 
			// custom_else
			// 
			this.custom_else.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.custom_else.Checked = false;
			this.custom_else.Location = new System.Drawing.Point(6, 89);
			this.custom_else.Name = "custom_else";
			this.custom_else.Pushed = false;
			this.custom_else.Size = new System.Drawing.Size(112, 16);
			this.custom_else.SkinPath = "Check Buttons\\Normal";
			this.custom_else.TabIndex = 3;
			this.custom_else.Text = "Custom - Else";
			this.custom_else.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.custom_else.CheckedChanged += new Dranefen.GUI.RadioButton.CheckedChangedHandler(this.CustomSizeSelectionChanged);
			// 
			// custom_if
			// 
			this.custom_if.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.custom_if.Checked = true;
			this.custom_if.Location = new System.Drawing.Point(6, 6);
			this.custom_if.Name = "custom_if";
			this.custom_if.Pushed = false;
			this.custom_if.Size = new System.Drawing.Size(223, 16);
			this.custom_if.SkinPath = "Check Buttons\\Normal";
			this.custom_if.TabIndex = 1;
			this.custom_if.Text = "Resize When Adding Pictures Larger Than:";
			this.custom_if.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.custom_if.CheckedChanged += new Dranefen.GUI.RadioButton.CheckedChangedHandler(this.CustomSizeSelectionChanged);
			// 
			// always_chk
			// 
			this.always_chk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.always_chk.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.always_chk.Checked = false;
			this.always_chk.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.always_chk.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.always_chk.Location = new System.Drawing.Point(6, 130);
			this.always_chk.Name = "always_chk";
			this.always_chk.Pushed = false;
			this.always_chk.Size = new System.Drawing.Size(208, 17);
			this.always_chk.SkinPath = "Check Buttons\\Soft Hover";
			this.always_chk.TabIndex = 5;
			this.always_chk.Text = "Always choose this option in the future";
			this.always_chk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.always_chk.ThreeState = false;
			// 
			// custom_lg
			// 
			this.custom_lg.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.custom_lg.Checked = true;
			this.custom_lg.Location = new System.Drawing.Point(3, 3);
			this.custom_lg.Name = "custom_lg";
			this.custom_lg.Pushed = false;
			this.custom_lg.Size = new System.Drawing.Size(108, 16);
			this.custom_lg.SkinPath = "Check Buttons\\Normal";
			this.custom_lg.TabIndex = 0;
			this.custom_lg.Text = "Custom - Large";
			this.custom_lg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// original_size
			// 
			this.original_size.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.original_size.Checked = false;
			this.original_size.Location = new System.Drawing.Point(3, 22);
			this.original_size.Name = "original_size";
			this.original_size.Pushed = false;
			this.original_size.Size = new System.Drawing.Size(120, 16);
			this.original_size.SkinPath = "Check Buttons\\Normal";
			this.original_size.TabIndex = 1;
			this.original_size.Text = "Original Size";
			this.original_size.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// custom_alt
			// 
			this.custom_alt.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
			this.custom_alt.Checked = false;
			this.custom_alt.Location = new System.Drawing.Point(3, 41);
			this.custom_alt.Name = "custom_alt";
			this.custom_alt.Pushed = false;
			this.custom_alt.Size = new System.Drawing.Size(117, 16);
			this.custom_alt.SkinPath = "Check Buttons\\Normal";
			this.custom_alt.TabIndex = 2;
			this.custom_alt.Text = "Custom - Alternate";
			this.custom_alt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ResizeImagesDialog
			// 
			this.AcceptButton = this.ok_btn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel_btn;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(321, 183);
			this.Name = "ResizeImagesDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Resize Images";
			this.ContainerPanel.ResumeLayout(false);
			this.ContainerPanel.PerformLayout();
			this.main_panel.ResumeLayout(false);
			this.main_panel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The size that was chosen.
		/// </summary>
		public System.Drawing.Size SelectedSize
		{
			get { return ResizeImagesDialog.GetImageSize( this.SelectedSizeType ); }
		}

		/// <summary>
		/// The size type that was chosen.
		/// </summary>
		public CustomSizes SelectedSizeType
		{
			// Inside the custom branch, custom_lg gives Large and original_size gives Original.
			// Any other state, such as custom_alt being checked, gives Medium. When custom_if is
			// unchecked the result is Original.
			get
			{
				if( this.custom_if.Checked )
				{
					if( custom_lg.Checked )
						return CustomSizes.Large;

					if( original_size.Checked )
						return CustomSizes.Original;

					return CustomSizes.Medium;
				}

				return CustomSizes.Original;
			}
		}

		/// <summary>
		/// If custom size is selected then this panel is enabled.
		/// </summary>
		private void CustomSizeSelectionChanged( object sender, EventArgs e )
		{
			// Both custom_if and custom_else raise this handler, so the panel follows whichever of
			// the two is checked.
			this.main_panel.Enabled = this.custom_if.Checked;
		}

		/// <summary>
		/// The Cancel button was clicked and the form is closed.
		/// </summary>
		private void CancelButtonClicked( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// The OK button was clicked and the form is closed.
		/// </summary>
		private void OKButtonClicked( object sender, EventArgs e )
		{
			// Update GlobalConfiguration
			if( this.always_chk.Checked )
				MainApplication.Configuration.ResizeOnSendChoice = this.SelectedSizeType;

			// The result is set before Close so the caller of ShowDialog sees OK, and only then
			// reads SelectedSize.
			this.DialogResult = DialogResult.OK;

			this.Close();
		}

		/// <summary>
		/// Given a custom size type this method gives back the size dimensions.
		/// If CustomSizes.Original is passed in then Size.Empty is returned.
		/// </summary>
		public static Size GetImageSize( CustomSizes size )
		{
			// Example: Medium maps to 800x600. Original, and any value without a case, fall
			// through to Size.Empty, so callers can treat an empty size as "do not resize".
			switch( size )
			{
				case CustomSizes.Small: return new Size( 640, 480 );
				case CustomSizes.Medium: return new Size( 800, 600 );
				case CustomSizes.Large: return new Size( 1024, 768 );
			}

			return Size.Empty;
		}
	}	
}
