using System;
using System.Windows.Forms;
using Dranefen.GUI;
using System.Drawing;
using Dranefen.General.Controls;

namespace Dranefen.Plugins.Filtering
{
	public sealed partial class SwirlSettings
	{
        
        private System.ComponentModel.IContainer components = null;

        public override bool CanResetSettings => true;

        public override void ResetSettings()
        {
            hsbFactor.Value = 10;
            cbReverseDirection.Checked = false;
            cpColorPicker.PickColor(Point.Empty);
            cbTransparent.Checked = false;
        }
        
        public override Dranefen.PluginsInterface.PluginParameters Parameters => 
            new SwirlParameters(hsbFactor.Value / 1000.0f, cbReverseDirection.Checked,
                cbTransparent.Checked ? Color.Transparent : cpColorPicker.PickedColor, Point.Empty);

        private void OnControlValueChanged(object sender, EventArgs e) => InitiateSettingChangedEvent();
        private void OnControlChecked(object sender, EventArgs e) => InitiateSettingChangedEvent();
        private void OnControlPickedColorChanged(object sender, EventArgs e) => InitiateSettingChangedEvent();
        private void OnTransparentChecked(object sender, EventArgs e) => InitiateSettingChangedEvent();


        public override void LoadState(DialogState state)
        {
            hsbFactor.Value = int.Parse(state.GetControlState(nameof(hsbFactor), "10"));
            cbReverseDirection.Checked = bool.Parse(state.GetControlState(nameof(cbReverseDirection), bool.FalseString));

            int clickX = (int)(float.Parse(state.GetControlState(nameof(cpColorPicker) + ".X", "0")) * cpColorPicker.Width);
            int clickY = (int)(float.Parse(state.GetControlState(nameof(cpColorPicker) + ".Y", "0")) * cpColorPicker.Height);

            cpColorPicker.PickColor(new Point(clickX, clickY));
            cbTransparent.Checked = bool.Parse(state.GetControlState(nameof(cbTransparent), bool.FalseString));
        }

        public override DialogState SaveState()
        {
            var res = new DialogState();

            res.AddControlState(nameof(hsbFactor), hsbFactor.Value.ToString());
            res.AddControlState(nameof(cbReverseDirection), cbReverseDirection.Checked.ToString());

            var clickX = (float)cpColorPicker.PickedLocation.X / (float)cpColorPicker.Width;
            var clickY = (float)cpColorPicker.PickedLocation.Y / (float)cpColorPicker.Height;

            res.AddControlState(nameof(cpColorPicker) + ".X", clickX.ToString());
            res.AddControlState(nameof(cpColorPicker) + ".Y", clickY.ToString());
            res.AddControlState(nameof(cbTransparent), cbTransparent.Checked.ToString());

            return res;            
        }
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
	        lblStrenth = new System.Windows.Forms.Label();
	        cpColorPicker = new ColorPicker();
	        lblFillColor = new System.Windows.Forms.Label();
	        lblSimpleBlur = new System.Windows.Forms.Label();
	        hsbFactor = new HorizontalTrackBar();
	        cbReverseDirection = new Dranefen.GUI.CheckBox();
	        cbTransparent = new Dranefen.GUI.CheckBox();
	        pnlColorPicker = new Dranefen.GUI.Panel();
	        ((System.ComponentModel.ISupportInitialize)(cpColorPicker)).BeginInit();
	        pnlColorPicker.SuspendLayout();
	        SuspendLayout();
	        // 
	        // lblStrenth
	        // 
	        lblStrenth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	        lblStrenth.AutoSize = true;
	        lblStrenth.Location = new System.Drawing.Point(264, 6);
	        lblStrenth.Name = "lblStrenth";
	        lblStrenth.Size = new System.Drawing.Size(30, 13);
	        lblStrenth.TabIndex = 39;
	        lblStrenth.Text = "100%";
	        // 
	        // cpColorPicker
	        // 
	        cpColorPicker.CustomPalette = null;
	        cpColorPicker.Dock = DockStyle.Fill;
	        cpColorPicker.Location = new System.Drawing.Point(0, 0);
	        cpColorPicker.Name = "cpColorPicker";
	        cpColorPicker.Palette = ColorPicker.PaletteTypes.LuvHueSatPalette;
	        cpColorPicker.PickerRaduis = 5;
	        cpColorPicker.Size = new System.Drawing.Size(284, 60);
	        cpColorPicker.TabIndex = 0;
	        cpColorPicker.Text = "Swirl Position";
	        cpColorPicker.PickedColorChanged += new ColorPicker.EventHandler(OnControlPickedColorChanged);
	        // 
	        // lblFillColor
	        // 
	        lblFillColor.AutoSize = true;
	        lblFillColor.Location = new System.Drawing.Point(4, 59);
	        lblFillColor.Name = "lblFillColor";
	        lblFillColor.Size = new System.Drawing.Size(95, 13);
	        lblFillColor.TabIndex = 38;
	        lblFillColor.Text = "Outside Fill Color";
	        lblFillColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	        // 
	        // lblSimpleBlur
	        // 
	        lblSimpleBlur.AutoSize = true;
	        lblSimpleBlur.Location = new System.Drawing.Point(4, 6);
	        lblSimpleBlur.Name = "lblSimpleBlur";
	        lblSimpleBlur.Size = new System.Drawing.Size(26, 13);
	        lblSimpleBlur.TabIndex = 35;
	        lblSimpleBlur.Text = "Size";
	        // 
	        // hsbFactor
	        // 
	        hsbFactor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
	            | System.Windows.Forms.AnchorStyles.Right)));
	        hsbFactor.BaseColor = System.Drawing.Color.Empty;
	        hsbFactor.CustomValues = null;
	        hsbFactor.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        hsbFactor.ImageList = null;
	        hsbFactor.LargeChange = 1;
	        hsbFactor.LineRulerThickness = ((byte)(0));
	        hsbFactor.Location = new System.Drawing.Point(33, 2);
	        hsbFactor.Maximum = 100;
	        hsbFactor.Minimum = 1;
	        hsbFactor.Name = "hsbFactor";
	        hsbFactor.Pushed = false;
	        hsbFactor.RulersColor = System.Drawing.Color.FromArgb(0, 0, 0);
	        hsbFactor.RulersType = TrackBarBase.RulerTypes.BottomRight;
	        hsbFactor.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
	        hsbFactor.Size = new System.Drawing.Size(228, 26);
	        hsbFactor.TabIndex = 0;
	        hsbFactor.Text = "10";
	        hsbFactor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	        hsbFactor.Value = 10;
	        hsbFactor.ValuesFormat = "{0}";
	        hsbFactor.ValueChanged += new TrackBarBase.ValueChangedHandler(OnControlValueChanged);
	        // 
	        // cbReverseDirection
	        // 
	        cbReverseDirection.Checked = false;
	        cbReverseDirection.CheckState = System.Windows.Forms.CheckState.Unchecked;
	        cbReverseDirection.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        cbReverseDirection.Location = new System.Drawing.Point(34, 31);
	        cbReverseDirection.Name = "cbReverseDirection";
	        cbReverseDirection.Pushed = false;
	        cbReverseDirection.Size = new System.Drawing.Size(71, 17);
	        cbReverseDirection.SkinPath = "CheckBoxes\\CheckBox1";
	        cbReverseDirection.TabIndex = 1;
	        cbReverseDirection.Text = "Reverse";
	        cbReverseDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	        cbReverseDirection.ThreeState = false;
	        cbReverseDirection.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(OnControlChecked);
	        // 
	        // cbTransparent
	        // 
	        cbTransparent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	        cbTransparent.Checked = false;
	        cbTransparent.CheckState = System.Windows.Forms.CheckState.Unchecked;
	        cbTransparent.Location = new System.Drawing.Point(207, 144);
	        cbTransparent.Name = "cbTransparent";
	        cbTransparent.Pushed = false;
	        cbTransparent.Size = new System.Drawing.Size(82, 17);
	        cbTransparent.SkinPath = "CheckBoxes\\CheckBox1";
	        cbTransparent.TabIndex = 3;
	        cbTransparent.Text = "Transparent";
	        cbTransparent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	        cbTransparent.ThreeState = false;
	        cbTransparent.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(OnTransparentChecked);
	        // 
	        // pnlColorPicker
	        // 
	        pnlColorPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
	            | System.Windows.Forms.AnchorStyles.Right)));
	        pnlColorPicker.BaseColor = System.Drawing.Color.Gainsboro;
	        pnlColorPicker.BaseColorType = Dranefen.GUI.SkinType.HTMLColor2;
	        pnlColorPicker.Controls.Add(cpColorPicker);
	        pnlColorPicker.Location = new System.Drawing.Point(3, 73);
	        pnlColorPicker.Name = "pnlColorPicker";
	        pnlColorPicker.Size = new System.Drawing.Size(294, 70);
	        pnlColorPicker.TabIndex = 2;
	        pnlColorPicker.TabStop = false;
	        pnlColorPicker.Text = "Colors";
	        pnlColorPicker.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	        // 
	        // SwirlSettings
	        // 
	        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	        Controls.Add(cbTransparent);
	        Controls.Add(pnlColorPicker);
	        Controls.Add(lblStrenth);
	        Controls.Add(lblFillColor);
	        Controls.Add(lblSimpleBlur);
	        Controls.Add(hsbFactor);
	        Controls.Add(cbReverseDirection);
	        Name = "SwirlSettings";
	        Size = new System.Drawing.Size(300, 169);
	        ((System.ComponentModel.ISupportInitialize)(cpColorPicker)).EndInit();
	        pnlColorPicker.ResumeLayout(false);
	        ResumeLayout(false);
	        PerformLayout();
        }

        #endregion Component Designer generated code

        private System.Windows.Forms.Label lblStrenth;
        private System.Windows.Forms.Label lblFillColor;
        private System.Windows.Forms.Label lblSimpleBlur;
        private HorizontalTrackBar hsbFactor;
        private Dranefen.GUI.CheckBox cbReverseDirection;
        private Dranefen.GUI.CheckBox cbTransparent;
        private ColorPicker cpColorPicker;
        private Dranefen.GUI.Panel pnlColorPicker;
	}
}
