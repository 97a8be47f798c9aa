/*
 * Shows a small fixed-size dialog offering a share to Facebook or Twitter. InitializeComponent
 * puts a bold heading and two clickable logo pictures inside the inherited ContainerPanel. A click
 * on either logo calls SharingManager.Share with its network and the SharingForm source. Share
 * then opens the sharing page in the default browser and records a usage entry.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.GUI.Components;
using Dranefen.Global;
using PictureBox = System.Windows.Forms.PictureBox;

#endregion

namespace Dranefen.Global.Recommendation
{
	/// <summary>
	/// Provides product sharing.
	/// </summary>
	public class VisionsSharerForm : SkinnedForm
	{

		#region Static Fields

		/// <summary>
		/// Tweet text field initial value.
		/// </summary>
		private static string twetText = string.Format("Try {0}. It's a Great Customization Tool for Windows.", Application.ProductName);

		/// <summary>
		/// Facebook text field initial value.
		/// </summary>
		private static string facebookText = string.Format("I love {0}. Try It!", Application.ProductName);

		#endregion

		#region Private Fields

		/// <summary>
		/// Components container.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Where i'll message about share program.
		/// </summary>
		private Label label1;

		/// <summary>
		/// Twitter sharing logo.
		/// </summary>
		private PictureBox twitterBox;

		/// <summary>
		/// Facebook sharing logo.
		/// </summary>
		private PictureBox facebookBox;

		/// <summary>
		/// ToolTip component.
		/// </summary>
		private GUI.Components.ToolTip toolTip1;

		#endregion

		#region Constructors

		public VisionsSharerForm()
		{
			// Builds the heading and both logos and attaches their click handlers; without this
			// call none of these controls would exist on the form.
			this.InitializeComponent();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Disposes the nasty objects and the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is released only on an explicit Dispose call, and the null check
			// covers the case where no container was created.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			// Always reached, so the base form releases its own resources whether or not disposing
			// is true.
			base.Dispose(disposing);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Handles the Click event of the facebookBox control.
		/// </summary>
		private void facebookBox_Click(object sender, EventArgs e)
		{
			// open sharing webpage
			SharingManager.Share(SocialNetworks.Facebook, SharingManager.Sources.SharingForm);
		}

		#region Windows Forms Designer

		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			toolTip1 = new GUI.Components.ToolTip();
			this.twitterBox = new PictureBox();
			this.facebookBox = new PictureBox();
			this.ContainerPanel.SuspendLayout();
			((ISupportInitialize) (this.twitterBox)).BeginInit();
			((ISupportInitialize) (this.facebookBox)).BeginInit();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.twitterBox);
			this.ContainerPanel.Controls.Add(this.facebookBox);
			this.ContainerPanel.Controls.Add(this.label1);
			this.ContainerPanel.Size = new System.Drawing.Size(374, 92);
			this.toolTip1.SetToolTip(this.ContainerPanel, string.Empty);
			// 
			// label1
			// 
			this.label1.Dock = DockStyle.Top;
			this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(374, 29);
			this.label1.TabIndex = 1;
			this.label1.Text = "Made your choose to share the program";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.label1, string.Empty);
			// 
			// twitterBox
			// 
			this.twitterBox.Anchor = AnchorStyles.Top;
			this.twitterBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.twitterBox.Image = Properties.Resources.TwitterLogo;
			this.twitterBox.Location = new System.Drawing.Point(190, 35);
			this.twitterBox.Name = "twitterBox";
			this.twitterBox.Size = new System.Drawing.Size(122, 42);
			this.twitterBox.SizeMode = PictureBoxSizeMode.AutoSize;
			this.twitterBox.TabIndex = 2;
			this.twitterBox.TabStop = false;
			this.toolTip1.SetToolTip(this.twitterBox, string.Empty);
			this.twitterBox.Click += delegate(object sender, EventArgs e)
			{
				SharingManager.Share(SocialNetworks.Twitter, SharingManager.Sources.SharingForm);
			};
			// 
			// facebookBox
			// 
			this.facebookBox.Anchor = AnchorStyles.Top;
			this.facebookBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.facebookBox.Image = Properties.Resources.FacebookLogo;
			this.facebookBox.Location = new System.Drawing.Point(62, 35);
			this.facebookBox.Name = "facebookBox";
			this.facebookBox.Size = new System.Drawing.Size(122, 42);
			this.facebookBox.SizeMode = PictureBoxSizeMode.AutoSize;
			this.facebookBox.TabIndex = 2;
			this.facebookBox.TabStop = false;
			this.toolTip1.SetToolTip(this.facebookBox, string.Empty);
			this.facebookBox.Click += this.facebookBox_Click;
			// 
			// VisionsSharerForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CanSize = false;
			this.ClientSize = new Size(384, 124);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VisionsSharerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Thanks for sharing";
			this.ContainerPanel.ResumeLayout(false);
			this.ContainerPanel.PerformLayout();
			((ISupportInitialize) (this.twitterBox)).EndInit();
			((ISupportInitialize) (this.facebookBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
