/*
 * Edits colorize settings with a hue picker and a saturation picker, each paired with a check box
 * that decides whether its value enters the parameters. Picker positions map to hue 0–359 and
 * saturation 0–100, and saturation is scaled to 0–1 for the parameters; an unchecked component
 * becomes -1. Picking a position ticks its box and updates its label between SuspendEvents and
 * ResumeEvents. Hue changes also recolor the saturation palette with the current HSV sample.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.Imaging;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class ColorizeSettings : PluginSettingsEditor
	{
		public ColorizeSettings()
		{
			InitializeComponent();
		}

		private IContainer components;

		private Dranefen.GUI.CheckBox checkBox_UseSaturation;

		private Dranefen.GUI.CheckBox checkBox_UseHue;

		private System.Windows.Forms.Label label_Saturation;

		private System.Windows.Forms.Label label_Hue;

		private ColorPicker colorPicker_Saturation;

		private ColorPicker colorPicker_Hue;

		private Dranefen.GUI.Panel panel1;

		private Dranefen.GUI.Panel panel2;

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
			label_Saturation = new System.Windows.Forms.Label();
			label_Hue = new System.Windows.Forms.Label();
			colorPicker_Saturation = new ColorPicker();
			colorPicker_Hue = new ColorPicker();
			checkBox_UseSaturation = new Dranefen.GUI.CheckBox();
			checkBox_UseHue = new Dranefen.GUI.CheckBox();
			panel1 = new Dranefen.GUI.Panel();
			panel2 = new Dranefen.GUI.Panel();
			((System.ComponentModel.ISupportInitialize)colorPicker_Saturation).BeginInit();
			((System.ComponentModel.ISupportInitialize)colorPicker_Hue).BeginInit();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			label_Saturation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label_Saturation.Font = new Font(StringResources.Get(173319248), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 177);
			label_Saturation.Location = new Point(260, 33);
			label_Saturation.Name = StringResources.Get(173319384);
			label_Saturation.Size = new Size(36, 22);
			label_Saturation.TabIndex = 23;
			label_Saturation.Text = StringResources.Get(173319476);
			label_Saturation.TextAlign = ContentAlignment.MiddleLeft;
			label_Hue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label_Hue.Font = new Font(StringResources.Get(173319248), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 177);
			label_Hue.Location = new Point(260, 6);
			label_Hue.Name = StringResources.Get(173319438);
			label_Hue.Size = new Size(36, 22);
			label_Hue.TabIndex = 21;
			label_Hue.Text = StringResources.Get(173319443);
			label_Hue.TextAlign = ContentAlignment.MiddleLeft;
			colorPicker_Saturation.BackColor = Color.FromArgb(255, 255, 255);
			colorPicker_Saturation.CustomPalette = null;
			colorPicker_Saturation.Dock = DockStyle.Fill;
			colorPicker_Saturation.Location = new Point(0, 0);
			colorPicker_Saturation.Name = StringResources.Get(173321606);
			colorPicker_Saturation.Palette = ColorPicker.PaletteTypes.Saturation;
			colorPicker_Saturation.PaletteColor = Color.FromArgb(255, 0, 0);
			colorPicker_Saturation.PickerType = ColorPicker.PickerTypes.Horizontal;
			colorPicker_Saturation.Size = new Size(174, 16);
			colorPicker_Saturation.TabIndex = 0;
			colorPicker_Saturation.Text = StringResources.Get(173321621);
			colorPicker_Saturation.PickedLocationChanged += new ColorPicker.EventHandler(SaturationColor_PickedLocationChanged);
			colorPicker_Hue.BackColor = Color.FromArgb(255, 255, 255);
			colorPicker_Hue.CustomPalette = null;
			colorPicker_Hue.Dock = DockStyle.Fill;
			colorPicker_Hue.Location = new Point(0, 0);
			colorPicker_Hue.Name = StringResources.Get(173321696);
			colorPicker_Hue.PickerType = ColorPicker.PickerTypes.Horizontal;
			colorPicker_Hue.Size = new Size(174, 16);
			colorPicker_Hue.TabIndex = 0;
			colorPicker_Hue.Text = StringResources.Get(173321621);
			colorPicker_Hue.PickedLocationChanged += delegate
			{
				SuspendEvents();
				label_Hue.Text = string.Format(StringResources.Get(173319609), GetHueValue());
				checkBox_UseHue.Checked = true;
				Color sample = GetSample();
				colorPicker_Saturation.PaletteColor = sample;
				ResumeEvents(true);
			};
			checkBox_UseSaturation.Checked = false;
			checkBox_UseSaturation.CheckState = CheckState.Unchecked;
			checkBox_UseSaturation.Font = new Font(StringResources.Get(173319248), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 177);
			checkBox_UseSaturation.Location = new Point(3, 36);
			checkBox_UseSaturation.Name = StringResources.Get(173319333);
			checkBox_UseSaturation.Pushed = false;
			checkBox_UseSaturation.Size = new Size(75, 17);
			checkBox_UseSaturation.SkinPath = StringResources.Get(173319345);
			checkBox_UseSaturation.TabIndex = 1;
			checkBox_UseSaturation.Text = StringResources.Get(173319318);
			checkBox_UseSaturation.TextAlign = ContentAlignment.MiddleLeft;
			checkBox_UseSaturation.ThreeState = false;
			checkBox_UseSaturation.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(Saturation_CheckedChanged);
			checkBox_UseHue.Checked = true;
			checkBox_UseHue.CheckState = CheckState.Checked;
			checkBox_UseHue.Font = new Font(StringResources.Get(173319248), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 177);
			checkBox_UseHue.Location = new Point(3, 8);
			checkBox_UseHue.Name = StringResources.Get(173319399);
			checkBox_UseHue.Pushed = false;
			checkBox_UseHue.Size = new Size(44, 17);
			checkBox_UseHue.SkinPath = StringResources.Get(173319345);
			checkBox_UseHue.TabIndex = 0;
			checkBox_UseHue.Text = StringResources.Get(173319400);
			checkBox_UseHue.TextAlign = ContentAlignment.MiddleLeft;
			checkBox_UseHue.ThreeState = false;
			checkBox_UseHue.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(Hue_CheckedChanged);
			panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panel1.BaseColor = Color.White;
			panel1.BaseColorType = SkinType.Text;
			panel1.Controls.Add(colorPicker_Hue);
			panel1.Location = new Point(78, 5);
			panel1.Name = StringResources.Get(173321716);
			panel1.Size = new Size(184, 26);
			panel1.TabIndex = 40;
			panel1.TabStop = false;
			panel1.Text = StringResources.Get(173318474);
			panel1.TextAlign = ContentAlignment.MiddleCenter;
			panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panel2.BaseColor = Color.White;
			panel2.BaseColorType = SkinType.Text;
			panel2.Controls.Add(colorPicker_Saturation);
			panel2.Location = new Point(78, 32);
			panel2.Name = StringResources.Get(173321667);
			panel2.Size = new Size(184, 26);
			panel2.TabIndex = 41;
			panel2.TabStop = false;
			panel2.Text = StringResources.Get(173318474);
			panel2.TextAlign = ContentAlignment.MiddleCenter;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panel2);
			Controls.Add(panel1);
			Controls.Add(checkBox_UseSaturation);
			Controls.Add(checkBox_UseHue);
			Controls.Add(label_Saturation);
			Controls.Add(label_Hue);
			Name = StringResources.Get(173321689);
			Size = new Size(300, 60);
			((System.ComponentModel.ISupportInitialize)colorPicker_Saturation).EndInit();
			((System.ComponentModel.ISupportInitialize)colorPicker_Hue).EndInit();
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		public override bool CanResetSettings
		{
			get
			{
				return true;
			}
		}

		public override void ResetSettings()
		{
			// These defaults match the designer: hue on, saturation off, and both pickers at the
			// left edge, which maps to hue 0 and saturation 0.
			checkBox_UseHue.Checked = true;
			checkBox_UseSaturation.Checked = false;
			colorPicker_Saturation.PickedLocation = new Point(0, 0);
			colorPicker_Hue.PickedLocation = new Point(0, 0);
		}

		public override PluginParameters Parameters
		{
			get
			{
				float h = checkBox_UseHue.Checked ? GetHueValue() : -1f;
				// Saturation is divided by 100 so the parameter runs from 0 to 1; for example,
				// x=173 on a 174-pixel picker gives 173/173*100 = 100, which becomes 1.0.
				float s = checkBox_UseSaturation.Checked ? GetSaturationValue() / 100f : -1f;
				return new ColorizeParameters(h, s, -1f);
			}
		}

		public override bool IsSettingsNeutral
		{
			get
			{
				float hueValue = checkBox_UseHue.Checked ? GetHueValue() : -1f;
				float saturationValue = checkBox_UseSaturation.Checked ? GetSaturationValue() / 100f : -1f;
				// Only two unchecked boxes count as neutral; a checked hue at 0 yields 0, not -1,
				// so it still counts as a setting.
				return hueValue == -1f && saturationValue == -1f;
			}
		}

		private void Hue_CheckedChanged(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
			// The palette is rebuilt because the sample uses hue only while its box is checked.
			Color sample = GetSample();
			colorPicker_Saturation.PaletteColor = sample;
		}

		private void Saturation_CheckedChanged(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void SaturationColor_PickedLocationChanged(object sender, EventArgs e)
		{
			// The label and check box change between SuspendEvents and ResumeEvents(true), so both
			// updates fall under one resume.
			SuspendEvents();
			label_Saturation.Text = string.Format(StringResources.Get(173319572), GetSaturationValue());
			checkBox_UseSaturation.Checked = true;
			ResumeEvents(true);
		}

		private int GetHueValue()
		{
			// Maps x from 0..Width-1 onto 0..359 and truncates; for example, x=87 on a 174-pixel
			// picker gives 87/173*359 = 180.5, stored as 180.
			return (int)((float)colorPicker_Hue.PickedLocation.X / (float)(colorPicker_Hue.Width - 1) * 359f);
		}

		private int GetSaturationValue()
		{
			return (int)((float)colorPicker_Saturation.PickedLocation.X / (float)(colorPicker_Saturation.Width - 1) * 100f);
		}

		private Color GetSample()
		{
			// An unchecked component falls back to hue 0 or saturation 1, and value is fixed at 1.
			byte r = 0;
			byte g = 0;
			byte b = 0;
			float hue = 0f;
			float saturation = 1f;
			float value = 1f;
			if (checkBox_UseHue.Checked)
			{
				hue = GetHueValue();
			}
			if (checkBox_UseSaturation.Checked)
			{
				saturation = GetSaturationValue() / 100f;
			}
			ImagingHelpers.HSVtoRGB(hue, saturation, value, ref r, ref g, ref b);
			return Color.FromArgb(r, g, b);
		}

		public override void LoadState(DialogState state)
		{
			checkBox_UseHue.Checked = bool.Parse(state.GetControlState(StringResources.Get(173319399), bool.FalseString));
			checkBox_UseSaturation.Checked = bool.Parse(state.GetControlState(StringResources.Get(173319333), bool.FalseString));
			// Stored fractions are multiplied by the current width, so the position follows a
			// resized picker; text that is not a number makes float.Parse throw.
			colorPicker_Hue.PickColor(new Point((int)(float.Parse(state.GetControlState(StringResources.Get(173321696), StringResources.Get(173319370))) * (float)colorPicker_Hue.Width), 0));
			colorPicker_Saturation.PickColor(new Point((int)(float.Parse(state.GetControlState(StringResources.Get(173321606), StringResources.Get(173319370))) * (float)colorPicker_Saturation.Width), 0));
		}

		public override DialogState SaveState()
		{
			DialogState dialogState = new DialogState();
			dialogState.AddControlState(StringResources.Get(173319399), checkBox_UseHue.Checked.ToString());
			dialogState.AddControlState(StringResources.Get(173319333), checkBox_UseSaturation.Checked.ToString());
			// Positions are stored as a fraction of the full width; for example, x=87 on a width
			// of 174 is saved as 0.5.
			dialogState.AddControlState(StringResources.Get(173321696), ((float)colorPicker_Hue.PickedLocation.X / (float)colorPicker_Hue.Width).ToString());
			dialogState.AddControlState(StringResources.Get(173321606), ((float)colorPicker_Saturation.PickedLocation.X / (float)colorPicker_Saturation.Width).ToString());
			return dialogState;
		}
	}
}
