using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.Plugins.Filtering
{
	[System.ComponentModel.ToolboxItem(false)]
	public sealed partial class OilPaintSettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radiusLabel = new System.Windows.Forms.Label();
			this.intensityLabel = new System.Windows.Forms.Label();
			this.intensityLabelText = new System.Windows.Forms.Label();
			this.radiusLabelText = new System.Windows.Forms.Label();
			this.intensityTrackBar = new Dranefen.GUI.HorizontalTrackBar();
			this.radiusTrackBar = new Dranefen.GUI.HorizontalTrackBar();
			this.SuspendLayout();
			// 
			// radiusLabel
			// 
			this.radiusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.radiusLabel.AutoSize = true;
			this.radiusLabel.Location = new System.Drawing.Point(228, 34);
			this.radiusLabel.Name = "radiusLabel";
			this.radiusLabel.Size = new System.Drawing.Size(27, 13);
			this.radiusLabel.TabIndex = 11;
			this.radiusLabel.Text = "N/A";
			// 
			// intensityLabel
			// 
			this.intensityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.intensityLabel.AutoSize = true;
			this.intensityLabel.Location = new System.Drawing.Point(228, 7);
			this.intensityLabel.Name = "intensityLabel";
			this.intensityLabel.Size = new System.Drawing.Size(24, 13);
			this.intensityLabel.TabIndex = 12;
			this.intensityLabel.Text = "255";
			// 
			// intensityLabelText
			// 
			this.intensityLabelText.AutoSize = true;
			this.intensityLabelText.Location = new System.Drawing.Point(3, 34);
			this.intensityLabelText.Name = "intensityLabelText";
			this.intensityLabelText.Size = new System.Drawing.Size(65, 13);
			this.intensityLabelText.TabIndex = 9;
			this.intensityLabelText.Text = "&Intensity:";
			// 
			// radiusLabelText
			// 
			this.radiusLabelText.AutoSize = true;
			this.radiusLabelText.Location = new System.Drawing.Point(3, 7);
			this.radiusLabelText.Name = "radiusLabelText";
			this.radiusLabelText.Size = new System.Drawing.Size(60, 13);
			this.radiusLabelText.TabIndex = 10;
			this.radiusLabelText.Text = "Eff. &Radius:";
			// 
			// intensityTrackBar
			// 
			this.intensityTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.intensityTrackBar.BaseColor = Color.Empty;
			this.intensityTrackBar.CustomValues = null;
			this.intensityTrackBar.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.intensityTrackBar.ImageList = null;
			this.intensityTrackBar.LargeChange = 1;
			this.intensityTrackBar.LineRulerThickness = ((byte)(0));
			this.intensityTrackBar.Location = new System.Drawing.Point(69, 30);
			this.intensityTrackBar.Maximum = 100;
			this.intensityTrackBar.Minimum = 5;
			this.intensityTrackBar.Name = "intensityTrackBar";
			this.intensityTrackBar.Pushed = false;
			this.intensityTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.intensityTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Both;
			this.intensityTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.intensityTrackBar.Size = new System.Drawing.Size(158, 26);
			this.intensityTrackBar.TabIndex = 1;
			this.intensityTrackBar.Text = "horizontalTrackBar";
			this.intensityTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.intensityTrackBar.Value = 20;
			this.intensityTrackBar.ValuesFormat = "P0";
			this.intensityTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.IntensityChanged);
			// 
			// radiusTrackBar
			// 
			this.radiusTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radiusTrackBar.BaseColor = Color.Empty;
			this.radiusTrackBar.CustomValues = null;
			this.radiusTrackBar.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radiusTrackBar.ImageList = null;
			this.radiusTrackBar.LineRulerThickness = ((byte)(0));
			this.radiusTrackBar.Location = new System.Drawing.Point(69, 2);
			this.radiusTrackBar.Maximum = 50;
			this.radiusTrackBar.Minimum = 1;
			this.radiusTrackBar.Name = "radiusTrackBar";
			this.radiusTrackBar.Pushed = false;
			this.radiusTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.radiusTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Both;
			this.radiusTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.radiusTrackBar.Size = new System.Drawing.Size(158, 26);
			this.radiusTrackBar.TabIndex = 0;
			this.radiusTrackBar.Text = "horizontalTrackBar1";
			this.radiusTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.radiusTrackBar.Value = 8;
			this.radiusTrackBar.ValuesFormat = "P0";
			this.radiusTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.RadiusChanged);
			// 
			// OilPaint
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.radiusLabel);
			this.Controls.Add(this.intensityLabel);
			this.Controls.Add(this.intensityTrackBar);
			this.Controls.Add(this.radiusTrackBar);
			this.Controls.Add(this.intensityLabelText);
			this.Controls.Add(this.radiusLabelText);
			this.Name = "OilPaintSettings";
			this.Size = new System.Drawing.Size(269, 60);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Label radiusLabel;
		private System.Windows.Forms.Label intensityLabel;
		private Dranefen.GUI.HorizontalTrackBar intensityTrackBar;
		private Dranefen.GUI.HorizontalTrackBar radiusTrackBar;
		private System.Windows.Forms.Label intensityLabelText;
		private System.Windows.Forms.Label radiusLabelText;
	}
}
