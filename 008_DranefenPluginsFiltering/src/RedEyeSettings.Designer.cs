namespace Dranefen.Plugins.Filtering
{
    partial class RedEyeSettings
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sitaminValueTextBox = new System.Windows.Forms.Label();
            this.thresholdValueTextBox = new System.Windows.Forms.Label();
            this.sitaminLabel = new System.Windows.Forms.Label();
            this.thresholdLabel = new System.Windows.Forms.Label();
            this.sitaminTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.thresholdTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.rulesLabel = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // sitaminValueTextBox
            // 
            this.sitaminValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sitaminValueTextBox.AutoSize = true;
            this.sitaminValueTextBox.Location = new System.Drawing.Point(261, 84);
            this.sitaminValueTextBox.Name = ap.cv(173325369);
            this.sitaminValueTextBox.Size = new System.Drawing.Size(36, 13);
            this.sitaminValueTextBox.TabIndex = 26;
            this.sitaminValueTextBox.Text = ap.cv(173321025);
            this.sitaminValueTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // thresholdValueTextBox
            // 
            this.thresholdValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.thresholdValueTextBox.AutoSize = true;
            this.thresholdValueTextBox.Location = new System.Drawing.Point(261, 55);
            this.thresholdValueTextBox.Name = ap.cv(173325343);
            this.thresholdValueTextBox.Size = new System.Drawing.Size(30, 13);
            this.thresholdValueTextBox.TabIndex = 27;
            this.thresholdValueTextBox.Text = ap.cv(173325426);
            this.thresholdValueTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sitaminLabel
            // 
            this.sitaminLabel.AutoSize = true;
            this.sitaminLabel.Location = new System.Drawing.Point(3, 84);
            this.sitaminLabel.Name = ap.cv(173325432);
            this.sitaminLabel.Size = new System.Drawing.Size(61, 13);
            this.sitaminLabel.TabIndex = 25;
            this.sitaminLabel.Text = ap.cv(173325403);
            this.sitaminLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // thresholdLabel
            // 
            this.thresholdLabel.AutoSize = true;
            this.thresholdLabel.Location = new System.Drawing.Point(3, 55);
            this.thresholdLabel.Name = ap.cv(173325481);
            this.thresholdLabel.Size = new System.Drawing.Size(60, 13);
            this.thresholdLabel.TabIndex = 24;
            this.thresholdLabel.Text = ap.cv(173319832);
            this.thresholdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sitaminTrackBar
            // 
            this.sitaminTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sitaminTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.sitaminTrackBar.CustomValues = null;
            this.sitaminTrackBar.Font = new System.Drawing.Font(ap.cv(173319248), 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.sitaminTrackBar.ImageList = null;
            this.sitaminTrackBar.LineRulerThickness = ((byte)(1));
            this.sitaminTrackBar.Location = new System.Drawing.Point(70, 80);
            this.sitaminTrackBar.Maximum = 150;
            this.sitaminTrackBar.Minimum = 50;
            this.sitaminTrackBar.Name = ap.cv(173325449);
            this.sitaminTrackBar.Pushed = false;
            this.sitaminTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(82)))), ((int)(((byte)(92)))));
            this.sitaminTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Both;
            this.sitaminTrackBar.ShadowEnabled = ((Dranefen.GUI.ExpandedBoolean)(Dranefen.GUI.ExpandedBoolean.True));
            this.sitaminTrackBar.Size = new System.Drawing.Size(189, 26);
            this.sitaminTrackBar.TabIndex = 1;
            this.sitaminTrackBar.Text = ap.cv(173318785);
            this.sitaminTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sitaminTrackBar.Value = 100;
            this.sitaminTrackBar.ValuesFormat = ap.cv(173319378);
            this.sitaminTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(sitaminTrackBar_ValueChanged);
            // 
            // thresholdTrackBar
            // 
            this.thresholdTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.thresholdTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.thresholdTrackBar.CustomValues = null;
            this.thresholdTrackBar.Font = new System.Drawing.Font(ap.cv(173319248), 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.thresholdTrackBar.ImageList = null;
            this.thresholdTrackBar.LineRulerThickness = ((byte)(1));
            this.thresholdTrackBar.Location = new System.Drawing.Point(70, 51);
            this.thresholdTrackBar.Maximum = 100;
            this.thresholdTrackBar.Minimum = 20;
            this.thresholdTrackBar.Name = ap.cv(173325551);
            this.thresholdTrackBar.Pushed = false;
            this.thresholdTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(82)))), ((int)(((byte)(92)))));
            this.thresholdTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Both;
            this.thresholdTrackBar.ShadowEnabled = ((Dranefen.GUI.ExpandedBoolean)(Dranefen.GUI.ExpandedBoolean.True));
            this.thresholdTrackBar.Size = new System.Drawing.Size(189, 26);
            this.thresholdTrackBar.TabIndex = 0;
            this.thresholdTrackBar.Text = ap.cv(173325506);
            this.thresholdTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.thresholdTrackBar.Value = 75;
            this.thresholdTrackBar.ValuesFormat = ap.cv(173319378);
            this.thresholdTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(thresholdTrackBar_ValueChanged);
            // 
            // rulesLabel
            // 
            this.rulesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rulesLabel.Location = new System.Drawing.Point(70, 7);
            this.rulesLabel.Name = ap.cv(173319008);
            this.rulesLabel.Size = new System.Drawing.Size(230, 41);
            this.rulesLabel.TabIndex = 28;
            this.rulesLabel.Text = ap.cv(173325515);
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new System.Drawing.Point(3, 7);
            this.colorLabel.Name = ap.cv(173318742);
            this.colorLabel.Size = new System.Drawing.Size(68, 13);
            this.colorLabel.TabIndex = 29;
            this.colorLabel.Text = ap.cv(173325665);
            this.colorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RedEyeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rulesLabel);
            this.Controls.Add(this.colorLabel);
            this.Controls.Add(this.sitaminTrackBar);
            this.Controls.Add(this.thresholdTrackBar);
            this.Controls.Add(this.sitaminValueTextBox);
            this.Controls.Add(this.thresholdValueTextBox);
            this.Controls.Add(this.sitaminLabel);
            this.Controls.Add(this.thresholdLabel);
            this.Font = new System.Drawing.Font(ap.cv(173319248), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = ap.cv(173325693);
            this.Size = new System.Drawing.Size(300, 109);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        
        private System.ComponentModel.IContainer components;
        
        
        private System.Windows.Forms.Label sitaminValueTextBox;
        
        private System.Windows.Forms.Label thresholdValueTextBox;
        
        private System.Windows.Forms.Label sitaminLabel;
        
        private System.Windows.Forms.Label thresholdLabel;
        
        private Dranefen.GUI.HorizontalTrackBar sitaminTrackBar;
        
        private Dranefen.GUI.HorizontalTrackBar thresholdTrackBar;
        
        private System.Windows.Forms.Label rulesLabel;
        
        private System.Windows.Forms.Label colorLabel;
    }
}
