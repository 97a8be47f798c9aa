using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	partial class GaussianBlurSettings
	{
		private IContainer components;
		private Label SizeStaticLabel;
		private Label SizeInfoLabel;
		private HorizontalTrackBar SizeTrackBar;

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.SizeStaticLabel = new Label();
			this.SizeInfoLabel = new Label();
			this.SizeTrackBar = new HorizontalTrackBar();
			this.SuspendLayout();
			// 
			// SizeStaticLabel
			// 
			this.SizeStaticLabel.Location = new Point(3, 4);
			this.SizeStaticLabel.Name = "SizeStaticLabel";
			this.SizeStaticLabel.Size = new Size(43, 18);
			this.SizeStaticLabel.TabIndex = 47;
			this.SizeStaticLabel.Text = "Size:";
			this.SizeStaticLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// SizeInfoLabel
			// 
			this.SizeInfoLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.SizeInfoLabel.AutoSize = true;
			this.SizeInfoLabel.Location = new Point(263, 7);
			this.SizeInfoLabel.Name = "SizeInfoLabel";
			this.SizeInfoLabel.Size = new Size(24, 13);
			this.SizeInfoLabel.TabIndex = 46;
			this.SizeInfoLabel.Text = "size";
			// 
			// SizeTrackBar
			// 
			this.SizeTrackBar.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			this.SizeTrackBar.BaseColor = Color.Empty;
			this.SizeTrackBar.CustomValues = null;
			this.SizeTrackBar.Font = new Font("Segoe UI", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.SizeTrackBar.ImageList = null;
			this.SizeTrackBar.LargeChange = 1;
			this.SizeTrackBar.LineRulerThickness = ((byte)(0));
			this.SizeTrackBar.Location = new Point(49, 2);
			this.SizeTrackBar.Maximum = 100;
			this.SizeTrackBar.Minimum = 1;
			this.SizeTrackBar.Name = "sizeTrackBar";
			this.SizeTrackBar.Pushed = false;
			this.SizeTrackBar.RulersColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.SizeTrackBar.RulersType = HorizontalTrackBar.RulerTypes.TopLeft;
			this.SizeTrackBar.ShadowEnabled = ExpandedBoolean.True;
			this.SizeTrackBar.Size = new Size(213, 26);
			this.SizeTrackBar.TabIndex = 45;
			this.SizeTrackBar.Text = "3";
			this.SizeTrackBar.TextAlign = ContentAlignment.MiddleCenter;
			this.SizeTrackBar.Value = 3;
			this.SizeTrackBar.ValuesFormat = "{0:0.00}";
			this.SizeTrackBar.ValueChanged += this.SizeTrackBar_ValueChanged;
			// 
			// GaussianBlurSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.SizeStaticLabel);
			this.Controls.Add(this.SizeTrackBar);
			this.Controls.Add(this.SizeInfoLabel);
			this.Name = "GaussianBlurSettings";
			this.Size = new Size(300, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
