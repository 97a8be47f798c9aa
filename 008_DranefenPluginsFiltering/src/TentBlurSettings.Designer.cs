using System;
using System.Windows.Forms;
using Dranefen.GUI;
using System.ComponentModel;
using System.Drawing;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    sealed partial class TentBlurSettings
    {
        private System.ComponentModel.IContainer components = null;
        public override bool CanResetSettings => true;

        public override void ResetSettings()
        {
            hsbFactor.Value = 3;
        }

        public override PluginParameters Parameters => new TentBlurParameters(hsbFactor.Value);

        

        private void OnValueChanged(object sender, EventArgs e)
        {
            lblValue.Text = String.Format("{0} pixels", hsbFactor.Value.ToString());

            InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            hsbFactor.Value = int.Parse(state.GetControlState(nameof(hsbFactor), "3"));
        }

        public override DialogState SaveState()
        {
            var res = new DialogState();

            res.AddControlState(nameof(hsbFactor), hsbFactor.Value.ToString());

            return res;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        

        private void InitializeComponent()
        {
            this.lblPreview = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.hsbFactor = new Dranefen.GUI.HorizontalTrackBar();
            this.SuspendLayout();
            // 
            // lblPreview
            // 
            this.lblPreview.Location = new System.Drawing.Point(3, 4);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(43, 18);
            this.lblPreview.TabIndex = 47;
            this.lblPreview.Text = "Quality";
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblValue
            // 
            this.lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(267, 7);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(24, 13);
            this.lblValue.TabIndex = 46;
            this.lblValue.Text = "10%";
            // 
            // hsbFactor
            // 
            this.hsbFactor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hsbFactor.BaseColor = System.Drawing.Color.Black;
            this.hsbFactor.CustomValues = null;
            this.hsbFactor.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hsbFactor.ImageList = null;
            this.hsbFactor.LargeChange = 1;
            this.hsbFactor.LineRulerThickness = ((byte)(0));
            this.hsbFactor.Location = new System.Drawing.Point(52, 2);
            this.hsbFactor.Maximum = 100;
            this.hsbFactor.Minimum = 1;
            this.hsbFactor.Name = "hsbFactor";
            this.hsbFactor.Pushed = false;
            this.hsbFactor.RulersColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.hsbFactor.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.BottomRight;
            this.hsbFactor.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.hsbFactor.Size = new System.Drawing.Size(213, 26);
            this.hsbFactor.TabIndex = 45;
            this.hsbFactor.Text = "3";
            this.hsbFactor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.hsbFactor.Value = 3;
            this.hsbFactor.ValuesFormat = "{0}";
            this.hsbFactor.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnValueChanged);
            // 
            // TentBlurSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.hsbFactor);
            this.Controls.Add(this.lblValue);
            this.Name = "TentBlurSettings";
            this.Size = new System.Drawing.Size(300, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Label lblValue;
        private HorizontalTrackBar hsbFactor;
    }
}
