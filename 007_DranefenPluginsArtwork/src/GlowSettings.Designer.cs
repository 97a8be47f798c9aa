namespace Dranefen.Plugins.Artwork
{
	partial class GlowSettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.radiusTrackBar = new Dranefen.GUI.HorizontalTrackBar();
			this.intensityTrackBar = new Dranefen.GUI.HorizontalTrackBar();
			this.intensityLabel = new System.Windows.Forms.Label();
			this.radiusLabel = new System.Windows.Forms.Label();
			this.radiusLabel2 = new System.Windows.Forms.Label();
			this.intensityLabel2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radiusTrackBar
			// 
			this.radiusTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radiusTrackBar.BaseColor = System.Drawing.Color.Empty;
			this.radiusTrackBar.CustomValues = null;
			this.radiusTrackBar.ImageList = null;
			this.radiusTrackBar.LineRulerThickness = ((byte)(1));
			this.radiusTrackBar.Location = new System.Drawing.Point(56, 3);
			this.radiusTrackBar.Maximum = 100;
			this.radiusTrackBar.Minimum = 1;
			this.radiusTrackBar.Name = "radiusTrackBar";
			this.radiusTrackBar.Pushed = false;
			this.radiusTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.radiusTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Inside;
			this.radiusTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.radiusTrackBar.Size = new System.Drawing.Size(209, 26);
			this.radiusTrackBar.TabIndex = 0;
			this.radiusTrackBar.Text = "Balloon diameter:";
			this.radiusTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.radiusTrackBar.Value = 50;
			this.radiusTrackBar.ValuesFormat = "{0}%";
			this.radiusTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnRadiusChanged);
			// 
			// intensityTrackBar
			// 
			this.intensityTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.intensityTrackBar.BaseColor = System.Drawing.Color.Empty;
			this.intensityTrackBar.CustomValues = null;
			this.intensityTrackBar.ImageList = null;
			this.intensityTrackBar.LineRulerThickness = ((byte)(1));
			this.intensityTrackBar.Location = new System.Drawing.Point(56, 31);
			this.intensityTrackBar.Maximum = 100;
			this.intensityTrackBar.Minimum = 1;
			this.intensityTrackBar.Name = "intensityTrackBar";
			this.intensityTrackBar.Pushed = false;
			this.intensityTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.intensityTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Inside;
			this.intensityTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.intensityTrackBar.Size = new System.Drawing.Size(209, 26);
			this.intensityTrackBar.TabIndex = 1;
			this.intensityTrackBar.Text = "Width:";
			this.intensityTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.intensityTrackBar.Value = 3;
			this.intensityTrackBar.ValuesFormat = "{0}%";
			this.intensityTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnIntensityChanged);
			// 
			// intensityLabel
			// 
			this.intensityLabel.AutoSize = true;
			this.intensityLabel.Location = new System.Drawing.Point(3, 34);
			this.intensityLabel.Name = "intensityLabel";
			this.intensityLabel.Size = new System.Drawing.Size(43, 13);
			this.intensityLabel.TabIndex = 1;
			this.intensityLabel.Text = "Intensity";
			// 
			// radiusLabel
			// 
			this.radiusLabel.AutoSize = true;
			this.radiusLabel.Location = new System.Drawing.Point(3, 7);
			this.radiusLabel.Name = "radiusLabel";
			this.radiusLabel.Size = new System.Drawing.Size(53, 13);
			this.radiusLabel.TabIndex = 1;
			this.radiusLabel.Text = "Radius";
			// 
			// radiusLabel2
			// 
			this.radiusLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.radiusLabel2.AutoSize = true;
			this.radiusLabel2.Location = new System.Drawing.Point(266, 7);
			this.radiusLabel2.Name = "radiusLabel2";
			this.radiusLabel2.Size = new System.Drawing.Size(30, 13);
			this.radiusLabel2.TabIndex = 2;
			this.radiusLabel2.Text = "100%";
			// 
			// intensityLabel2
			// 
			this.intensityLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.intensityLabel2.AutoSize = true;
			this.intensityLabel2.Location = new System.Drawing.Point(266, 34);
			this.intensityLabel2.Name = "intensityLabel2";
			this.intensityLabel2.Size = new System.Drawing.Size(25, 13);
			this.intensityLabel2.TabIndex = 2;
			this.intensityLabel2.Text = "50%";
			// 
			// GlowSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.intensityLabel2);
			this.Controls.Add(this.radiusLabel2);
			this.Controls.Add(this.intensityLabel);
			this.Controls.Add(this.radiusLabel);
			this.Controls.Add(this.intensityTrackBar);
			this.Controls.Add(this.radiusTrackBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.Name = "GlowSettings";
			this.Size = new System.Drawing.Size(300, 60);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Dranefen.GUI.HorizontalTrackBar radiusTrackBar;
		private Dranefen.GUI.HorizontalTrackBar intensityTrackBar;
		private System.Windows.Forms.Label intensityLabel;
		private System.Windows.Forms.Label radiusLabel;
		private System.Windows.Forms.Label radiusLabel2;
		private System.Windows.Forms.Label intensityLabel2;
	}
}
