namespace Dranefen.Plugins.Artwork
{
    partial class ReliefPaintingSettings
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
            this.depthTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.thicknessTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.versionLabel = new System.Windows.Forms.Label();
            this.architectureLabel = new System.Windows.Forms.Label();
            this.gpuSpeedupLabel = new System.Windows.Forms.Label();
            this.lightIntensityLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // depthTrackBar
            // 
            this.depthTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.depthTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.depthTrackBar.CustomValues = null;
            this.depthTrackBar.ImageList = null;
            this.depthTrackBar.LineRulerThickness = ((byte)(1));
            this.depthTrackBar.Location = new System.Drawing.Point(64, 31);
            this.depthTrackBar.Maximum = 25;
            this.depthTrackBar.Minimum = 1;
            this.depthTrackBar.Name = "depthTrackBar";
            this.depthTrackBar.Pushed = false;
            this.depthTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.depthTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.SmallRulers;
            this.depthTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.depthTrackBar.Size = new System.Drawing.Size(200, 26);
            this.depthTrackBar.TabIndex = 1;
            this.depthTrackBar.Text = "Overall depth factor of the source image";
            this.depthTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.depthTrackBar.Value = 3;
            this.depthTrackBar.ValuesFormat = "{0}";
            this.depthTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnDepthValueChanged);
            // 
            // thicknessTrackBar
            // 
            this.thicknessTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.thicknessTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.thicknessTrackBar.CustomValues = null;
            this.thicknessTrackBar.ImageList = null;
            this.thicknessTrackBar.LineRulerThickness = ((byte)(1));
            this.thicknessTrackBar.Location = new System.Drawing.Point(64, 3);
            this.thicknessTrackBar.Maximum = 100;
            this.thicknessTrackBar.Minimum = 1;
            this.thicknessTrackBar.Name = "thicknessTrackBar";
            this.thicknessTrackBar.Pushed = false;
            this.thicknessTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.thicknessTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.SmallRulers;
            this.thicknessTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.thicknessTrackBar.Size = new System.Drawing.Size(200, 26);
            this.thicknessTrackBar.TabIndex = 0;
            this.thicknessTrackBar.Text = "Style of the paint brush ";
            this.thicknessTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.thicknessTrackBar.Value = 8;
            this.thicknessTrackBar.ValuesFormat = "{0}";
            this.thicknessTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnThicknessValueChanged);
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(3, 7);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(60, 13);
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Brush size";
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // architectureLabel
            // 
            this.architectureLabel.AutoSize = true;
            this.architectureLabel.Location = new System.Drawing.Point(3, 34);
            this.architectureLabel.Name = "architectureLabel";
            this.architectureLabel.Size = new System.Drawing.Size(40, 13);
            this.architectureLabel.TabIndex = 1;
            this.architectureLabel.Text = "Depth:";
            this.architectureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gpuSpeedupLabel
            // 
            this.gpuSpeedupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gpuSpeedupLabel.AutoSize = true;
            this.gpuSpeedupLabel.Location = new System.Drawing.Point(267, 34);
            this.gpuSpeedupLabel.Name = "gpuSpeedupLabel";
            this.gpuSpeedupLabel.Size = new System.Drawing.Size(25, 13);
            this.gpuSpeedupLabel.TabIndex = 2;
            this.gpuSpeedupLabel.Text = "test";
            // 
            // lightIntensityLabel
            // 
            this.lightIntensityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lightIntensityLabel.AutoSize = true;
            this.lightIntensityLabel.Location = new System.Drawing.Point(267, 7);
            this.lightIntensityLabel.Name = "lightIntensityLabel";
            this.lightIntensityLabel.Size = new System.Drawing.Size(25, 13);
            this.lightIntensityLabel.TabIndex = 2;
            this.lightIntensityLabel.Text = "test";
            // 
            // ReliefPaintingSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lightIntensityLabel);
            this.Controls.Add(this.gpuSpeedupLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.architectureLabel);
            this.Controls.Add(this.thicknessTrackBar);
            this.Controls.Add(this.depthTrackBar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "ReliefPaintingSettings";
            this.Size = new System.Drawing.Size(300, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GUI.HorizontalTrackBar depthTrackBar;
        private GUI.HorizontalTrackBar thicknessTrackBar;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label architectureLabel;
        private System.Windows.Forms.Label gpuSpeedupLabel;
        private System.Windows.Forms.Label lightIntensityLabel;
    }
}
