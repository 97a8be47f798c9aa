using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// Settings editor for plug-ins that do not require any parameters.
	/// </summary>
	[ToolboxItem(false)]
	public class EmptyFilterSettings : PluginSettingsEditor
	{
		private System.Windows.Forms.Label messageLabel;
		private System.ComponentModel.IContainer components = null;

		public EmptyFilterSettings()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Generated Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messageLabel.Location = new System.Drawing.Point(0, 0);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(300, 30);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.Text = "This plug-in does not require any paramters.";
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// EmptyFilterSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.messageLabel);
			this.Name = "EmptySettings";
			this.Size = new System.Drawing.Size(300, 30);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
