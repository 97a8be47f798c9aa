using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Panel = Dranefen.GUI.Panel;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Settings of the mask filter: the colour that bright mask areas pull the image toward. The
	/// mask is the default one from MaskImages.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class MaskSettings : PluginSettingsEditor {
		private IContainer components = null;
		private Label label1;
		private ColorPicker colorPicker;
		private Panel panel1;

		public MaskSettings() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.label1 = new Label();
			this.colorPicker = new ColorPicker();
			this.panel1 = new Panel();
			((ISupportInitialize)(this.colorPicker)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 7);
			this.label1.Name = "label1";
			this.label1.Size = new Size(60, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Back color";
			// 
			// colorPicker
			// 
			this.colorPicker.CustomPalette = null;
			this.colorPicker.Dock = DockStyle.Fill;
			this.colorPicker.Location = new Point(0, 0);
			this.colorPicker.Name = "colorPicker";
			this.colorPicker.Palette = ColorPicker.PaletteTypes.Web216;
			this.colorPicker.PickerRaduis = 5;
			this.colorPicker.Size = new Size(284, 60);
			this.colorPicker.TabIndex = 0;
			this.colorPicker.Text = "colorPicker";
			this.colorPicker.PickedColorChanged += new ColorPicker.EventHandler(this.ColorPicker_PickedColorChanged);
			// 
			// panel1
			// 
			this.panel1.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
			this.panel1.BaseColor = Color.Gainsboro;
			this.panel1.BaseColorType = SkinType.Static;
			this.panel1.Controls.Add(this.colorPicker);
			this.panel1.Location = new Point(3, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(294, 70);
			this.panel1.TabIndex = 1;
			this.panel1.TabStop = false;
			this.panel1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// MaskSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Name = "MaskSettings";
			this.Size = new Size(300, 100);
			((ISupportInitialize)(this.colorPicker)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public override bool CanResetSettings => true;

		public override void ResetSettings() {
			colorPicker.PickColor(new Point(0, 0));
		}

		public override PluginParameters Parameters => new MaskParameters(MaskImages.Join(), colorPicker.PickedColor);

		private void ColorPicker_PickedColorChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		public override void LoadState(DialogState state) {
			// The pick point is kept as a fraction of the picker's size, as the fish-eye editor does.
			int x = (int)(float.Parse(state.GetControlState("savedPoint_X", "0")) * colorPicker.Width);
			int y = (int)(float.Parse(state.GetControlState("savedPoint_Y", "0")) * colorPicker.Height);
			colorPicker.PickColor(new Point(x, y));
		}

		public override DialogState SaveState() {
			DialogState s = new DialogState();
			s.AddControlState("savedPoint_X", ((float)colorPicker.PickedLocation.X / colorPicker.Width).ToString());
			s.AddControlState("savedPoint_Y", ((float)colorPicker.PickedLocation.Y / colorPicker.Height).ToString());
			return s;
		}
	}
}
