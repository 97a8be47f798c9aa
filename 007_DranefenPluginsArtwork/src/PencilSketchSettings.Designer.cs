namespace Dranefen.Plugins.Artwork
{
	partial class PencilSketchSettings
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
            this.detailLevelSlider = new Dranefen.GUI.HorizontalTrackBar();
            this.detailLevelSliderLabel = new System.Windows.Forms.Label();
            this.detailLevelSliderLabel2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // detailLevelSlider
            // 
            this.detailLevelSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.detailLevelSlider.BaseColor = System.Drawing.Color.Empty;
            this.detailLevelSlider.CustomValues = new string[0];
            this.detailLevelSlider.ImageList = null;
            this.detailLevelSlider.LargeChange = 1;
            this.detailLevelSlider.LineRulerThickness = ((byte)(1));
            this.detailLevelSlider.Location = new System.Drawing.Point(71, 2);
            this.detailLevelSlider.Maximum = 3;
            this.detailLevelSlider.Minimum = 1;
            this.detailLevelSlider.Name = "detailLevelSlider";
            this.detailLevelSlider.Pushed = false;
            this.detailLevelSlider.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.detailLevelSlider.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Inside;
            this.detailLevelSlider.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.detailLevelSlider.Size = new System.Drawing.Size(182, 26);
            this.detailLevelSlider.TabIndex = 0;
            this.detailLevelSlider.Text = "Detail:";
            this.detailLevelSlider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.detailLevelSlider.Value = 2;
            this.detailLevelSlider.ValuesFormat = "{0}%";
            this.detailLevelSlider.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(OnValueChanged);
            // 
            // detailLevelSliderLabel
            // 
            this.detailLevelSliderLabel.AutoSize = true;
            this.detailLevelSliderLabel.Location = new System.Drawing.Point(3, 7);
            this.detailLevelSliderLabel.Name = "detailLevelSliderLabel";
            this.detailLevelSliderLabel.Size = new System.Drawing.Size(66, 13);
            this.detailLevelSliderLabel.TabIndex = 1;
            this.detailLevelSliderLabel.Text = "Detail:";
            // 
            // detailLevelSliderLabel2
            // 
            this.detailLevelSliderLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.detailLevelSliderLabel2.AutoSize = true;
            this.detailLevelSliderLabel2.Location = new System.Drawing.Point(254, 7);
            this.detailLevelSliderLabel2.Name = "detailLevelSliderLabel2";
            this.detailLevelSliderLabel2.Size = new System.Drawing.Size(43, 13);
            this.detailLevelSliderLabel2.TabIndex = 8;
            this.detailLevelSliderLabel2.Text = "Faint";
            // 
            // PencilSketchSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.detailLevelSliderLabel2);
            this.Controls.Add(this.detailLevelSliderLabel);
            this.Controls.Add(this.detailLevelSlider);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "PencilSketchSettings";
            this.Size = new System.Drawing.Size(300, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private Dranefen.GUI.HorizontalTrackBar detailLevelSlider;
        private System.Windows.Forms.Label detailLevelSliderLabel;
        private System.Windows.Forms.Label detailLevelSliderLabel2;
	}
}
