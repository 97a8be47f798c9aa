namespace Dranefen.Plugins.Artwork
{
    partial class ReliefSettings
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
            this.thicknessLabel = new System.Windows.Forms.Label();
            this.thicknessTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.depthLabel = new System.Windows.Forms.Label();
            this.depthTextLabel = new System.Windows.Forms.Label();
            this.depthCaptionLabel = new System.Windows.Forms.Label();
            this.depthTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.SuspendLayout();
            // 
            // thicknessLabel
            // 
            this.thicknessLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.thicknessLabel.AutoSize = true;
            this.thicknessLabel.Location = new System.Drawing.Point(268, 7);
            this.thicknessLabel.Name = "thicknessLabel";
            this.thicknessLabel.Size = new System.Drawing.Size(25, 13);
            this.thicknessLabel.TabIndex = 2;
            this.thicknessLabel.Text = "test";
            // 
            // thicknessTrackBar
            // 
            this.thicknessTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.thicknessTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.thicknessTrackBar.CustomValues = null;
            this.thicknessTrackBar.ImageList = null;
            this.thicknessTrackBar.LineRulerThickness = ((byte)(1));
            this.thicknessTrackBar.Location = new System.Drawing.Point(60, 3);
            this.thicknessTrackBar.Maximum = 25;
            this.thicknessTrackBar.Minimum = 1;
            this.thicknessTrackBar.Name = "thicknessTrackBar";
            this.thicknessTrackBar.Pushed = false;
            this.thicknessTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.thicknessTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.SmallRulers;
            this.thicknessTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.thicknessTrackBar.Size = new System.Drawing.Size(206, 26);
            this.thicknessTrackBar.TabIndex = 0;
            this.thicknessTrackBar.Text = "Thickness of the surfaces";
            this.thicknessTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.thicknessTrackBar.Value = 3;
            this.thicknessTrackBar.ValuesFormat = "{0}";
            this.thicknessTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnThicknessValueChanged);
            // 
            // depthLabel
            // 
            this.depthLabel.AutoSize = true;
            this.depthLabel.Location = new System.Drawing.Point(3, 7);
            this.depthLabel.Name = "depthLabel";
            this.depthLabel.Size = new System.Drawing.Size(54, 13);
            this.depthLabel.TabIndex = 1;
            this.depthLabel.Text = "Thickness";
            // 
            // depthTextLabel
            // 
            this.depthTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.depthTextLabel.AutoSize = true;
            this.depthTextLabel.Location = new System.Drawing.Point(268, 34);
            this.depthTextLabel.Name = "depthTextLabel";
            this.depthTextLabel.Size = new System.Drawing.Size(19, 13);
            this.depthTextLabel.TabIndex = 5;
            this.depthTextLabel.Text = "test";
            // 
            // depthCaptionLabel
            // 
            this.depthCaptionLabel.AutoSize = true;
            this.depthCaptionLabel.Location = new System.Drawing.Point(3, 34);
            this.depthCaptionLabel.Name = "architectureLabel";
            this.depthCaptionLabel.Size = new System.Drawing.Size(40, 13);
            this.depthCaptionLabel.TabIndex = 4;
            this.depthCaptionLabel.Text = "Depth:";
            // 
            // depthTrackBar
            // 
            this.depthTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.depthTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.depthTrackBar.CustomValues = null;
            this.depthTrackBar.ImageList = null;
            this.depthTrackBar.LargeChange = 2;
            this.depthTrackBar.LineRulerThickness = ((byte)(1));
            this.depthTrackBar.Location = new System.Drawing.Point(60, 31);
            this.depthTrackBar.Maximum = 8;
            this.depthTrackBar.Minimum = 1;
            this.depthTrackBar.Name = "depthTrackBar";
            this.depthTrackBar.Pushed = false;
            this.depthTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.depthTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.SmallRulers;
            this.depthTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.depthTrackBar.Size = new System.Drawing.Size(206, 26);
            this.depthTrackBar.TabIndex = 1;
            this.depthTrackBar.Text = "Fidelity of the colours";
            this.depthTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.depthTrackBar.Value = 2;
            this.depthTrackBar.ValuesFormat = "{0}";
            this.depthTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnDepthValueChanged);
            // 
            // ReliefSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.depthTextLabel);
            this.Controls.Add(this.depthCaptionLabel);
            this.Controls.Add(this.depthTrackBar);
            this.Controls.Add(this.thicknessLabel);
            this.Controls.Add(this.depthLabel);
            this.Controls.Add(this.thicknessTrackBar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "ReliefSettings";
            this.Size = new System.Drawing.Size(300, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label thicknessLabel;
        private GUI.HorizontalTrackBar thicknessTrackBar;
        private System.Windows.Forms.Label depthLabel;
        private System.Windows.Forms.Label depthTextLabel;
        private System.Windows.Forms.Label depthCaptionLabel;
        private GUI.HorizontalTrackBar depthTrackBar;
    }
}
