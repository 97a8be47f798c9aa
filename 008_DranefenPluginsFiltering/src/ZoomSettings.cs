/*
 * Provides a Windows Forms editor for a zoom plugin's settings and turns its controls into
 * ZoomParameters. A track bar holds the zoom as a percentage, which becomes a scale factor. A
 * colour picker supplies the fill colour, and a check box swaps that colour for transparent. Each
 * control change raises the base class's settings-changed notification. SaveState and LoadState
 * keep the zoom, the alpha option and the pick location, which is stored as fractions of the
 * picker size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Settings editor class for zoom filtering.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class ZoomSettings : PluginSettingsEditor
    {
        /// <summary>
        /// The getters and state methods read the control fields, so InitializeComponent must
        /// create them first.
        /// </summary>
        public ZoomSettings()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gets whether the option to reset the settings
        /// to default is available.
        /// </summary>
        public override bool CanResetSettings
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the plugin parameters currently in use.
        /// </summary>
        public override PluginParameters Parameters
        {
            get
            {
                // When the alpha box is checked, the picked colour is replaced by
                // Color.Transparent, so the parameters carry either the pick or a fully
                // transparent colour.
                var c = colorPicker.PickedColor;
                if (checkAlpha.Checked)
                    c = System.Drawing.Color.Transparent;

                // The track bar value is a percentage limited to 10 to 1000 by its designer
                // settings, so dividing by 100 gives a scale factor: 150 becomes 1.5.
                return new ZoomParameters(
                    trackZoom.Value / 100f,
                    c, System.Drawing.Point.Empty);
            }
        }

        /// <summary>
        /// Gets whether these settings yield no change to the original
        /// image.
        /// </summary>
        public override bool IsSettingsNeutral
        {
            get
            {
                // Only 100 percent, a factor of 1.0, counts as neutral.
                return (trackZoom.Value == 100);
            }
        } 

        #endregion

        #region Event handlers

        /// <summary>
        /// The colour and check box handlers only raise the settings-changed notification. The zoom
        /// track bar does the same through an inline handler in InitializeComponent, which also
        /// refreshes the percent label.
        /// </summary>
        private void colorPicker_PickedColorChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void checkAlpha_CheckedChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        #endregion

        #region State preservation

        /// <summary>
        /// Loads state by restoring the control values.
        /// </summary>
        /// <param name="state">Provides the required state to load.</param>
        public override void LoadState(General.Controls.DialogState state)
        {
            // A missing entry falls back to 150 percent, the same as the designer's starting
            // value.
            int zoom = int.Parse
                (state.GetControlState("trackZoom", "150"));

            trackZoom.Value = zoom;

            // The stored fraction is scaled back to pixels and truncated. For a 284-pixel-wide
            // picker, the default 0.5 gives x = 142.
            int x = (int)(float.Parse
                (state.GetControlState("pickerX", "0.5")) * (float)colorPicker.Width);

            int y = (int)(float.Parse
                (state.GetControlState("pickerY", "0.5")) * (float)colorPicker.Height);

            colorPicker.PickColor(new System.Drawing.Point(x, y));

            checkAlpha.Checked = bool.Parse
                (state.GetControlState("checkAlpha", bool.FalseString));
        }

        /// <summary>
        /// Saves state by storing control values.
        /// </summary>
        /// <returns>Returns the DialogState based on the dialog's control values.</returns>
        public override General.Controls.DialogState SaveState()
        {
            General.Controls.DialogState state = new General.Controls.DialogState();

            state.AddControlState("trackZoom", trackZoom.Value.ToString());

            // Dividing by the current picker size makes the saved location independent of the
            // control's size. A pick at x = 71 on a 284-pixel picker is saved as 0.25.
            float cx = (float)colorPicker.PickedLocation.X /
                (float)colorPicker.Width;

            float cy = (float)colorPicker.PickedLocation.Y /
                (float)colorPicker.Height;

            state.AddControlState("pickerX", cx.ToString());
            state.AddControlState("pickerY", cy.ToString());

            state.AddControlState("checkAlpha", checkAlpha.Checked.ToString());

            return state;
        }

        #endregion

        /// <summary>
        /// Resets the settings to their neutral values.
        /// </summary>
        /// <see cref="ResetSettings"/>
        public override void ResetSettings()
        {
            // Only the zoom and the alpha option are reset; the colour pick stays as it is.
            trackZoom.Value = 150;
            checkAlpha.Checked = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The picker fills group1 and supplies both the colour in Parameters and the location
        /// saved as pickerX and pickerY.
        /// </summary>
        private Dranefen.GUI.ColorPicker colorPicker;
        private System.Windows.Forms.Label labelOriginal;
        private System.Windows.Forms.Label labelZoom;
        private System.Windows.Forms.Label labelZm;
        private Dranefen.GUI.HorizontalTrackBar trackZoom;
        private Dranefen.GUI.CheckBox checkAlpha;
        private Dranefen.GUI.Panel group1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.colorPicker = new Dranefen.GUI.ColorPicker();
            this.labelOriginal = new System.Windows.Forms.Label();
            this.labelZoom = new System.Windows.Forms.Label();
            this.labelZm = new System.Windows.Forms.Label();
            this.trackZoom = new Dranefen.GUI.HorizontalTrackBar();
            this.checkAlpha = new Dranefen.GUI.CheckBox();
            this.group1 = new Dranefen.GUI.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.colorPicker)).BeginInit();
            this.group1.SuspendLayout();
            this.SuspendLayout();
            // 
            // colorPicker
            // 
            this.colorPicker.CustomPalette = null;
            this.colorPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorPicker.Location = new System.Drawing.Point(0, 0);
            this.colorPicker.Name = "colorPicker";
            this.colorPicker.Palette = Dranefen.GUI.ColorPicker.PaletteTypes.WindowsSpectrum;
            this.colorPicker.PickerRaduis = 5;
            this.colorPicker.Size = new System.Drawing.Size(284, 60);
            this.colorPicker.TabIndex = 0;
            this.colorPicker.PickedColorChanged += new Dranefen.GUI.ColorPicker.EventHandler(this.colorPicker_PickedColorChanged);
            // 
            // labelOriginal
            // 
            this.labelOriginal.AutoSize = true;
            this.labelOriginal.Location = new System.Drawing.Point(3, 38);
            this.labelOriginal.Name = "labelOriginal";
            this.labelOriginal.Size = new System.Drawing.Size(95, 13);
            this.labelOriginal.TabIndex = 36;
            this.labelOriginal.Text = "Keep Original Pick";
            this.labelOriginal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelZoom
            // 
            this.labelZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelZoom.AutoSize = true;
            this.labelZoom.Location = new System.Drawing.Point(252, 7);
            this.labelZoom.Name = "labelZoom";
            this.labelZoom.Size = new System.Drawing.Size(33, 13);
            this.labelZoom.TabIndex = 33;
            this.labelZoom.Text = "150%";
            // 
            // labelZm
            // 
            this.labelZm.AutoSize = true;
            this.labelZm.Location = new System.Drawing.Point(3, 7);
            this.labelZm.Name = "labelZm";
            this.labelZm.Size = new System.Drawing.Size(37, 13);
            this.labelZm.TabIndex = 32;
            this.labelZm.Text = "Zoom:";
            // 
            // trackZoom
            // 
            this.trackZoom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackZoom.BaseColor = System.Drawing.Color.Empty;
            this.trackZoom.CustomValues = null;
            this.trackZoom.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackZoom.ImageList = null;
            this.trackZoom.LineRulerThickness = ((byte)(0));
            this.trackZoom.Location = new System.Drawing.Point(42, 1);
            this.trackZoom.Maximum = 1000;
            this.trackZoom.Minimum = 10;
            this.trackZoom.Name = "trackZoom";
            this.trackZoom.Pushed = false;
            this.trackZoom.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.trackZoom.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.MinimalRule;
            this.trackZoom.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.trackZoom.Size = new System.Drawing.Size(210, 26);
            this.trackZoom.TabIndex = 0;
            this.trackZoom.Text = "150";
            this.trackZoom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.trackZoom.Value = 150;
            this.trackZoom.ValuesFormat = "{0}%";
            this.trackZoom.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(
                (sender, e) =>
                {
                    labelZoom.Text = string.Format("{0}%", trackZoom.Value.ToString());
                    InitiateSettingChangedEvent();
                });
            // 
            // checkAlpha
            // 
            this.checkAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAlpha.Checked = false;
            this.checkAlpha.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkAlpha.Location = new System.Drawing.Point(206, 124);
            this.checkAlpha.Name = "checkAlpha";
            this.checkAlpha.Pushed = false;
            this.checkAlpha.Size = new System.Drawing.Size(82, 17);
            this.checkAlpha.SkinPath = "checkBox";
            this.checkAlpha.TabIndex = 2;
            this.checkAlpha.Text = "Keep Alpha";
            this.checkAlpha.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkAlpha.ThreeState = false;
            this.checkAlpha.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.checkAlpha_CheckedChanged);
            // 
            // group1
            // 
            this.group1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.group1.BaseColor = System.Drawing.Color.Gainsboro;
            this.group1.BaseColorType = Dranefen.GUI.SkinType.Custom;
            this.group1.Controls.Add(this.colorPicker);
            this.group1.Location = new System.Drawing.Point(2, 53);
            this.group1.Name = "group1";
            this.group1.Size = new System.Drawing.Size(294, 70);
            this.group1.TabIndex = 1;
            this.group1.TabStop = false;
            this.group1.Text = "Original picking";
            this.group1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ZoomSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkAlpha);
            this.Controls.Add(this.group1);
            this.Controls.Add(this.labelOriginal);
            this.Controls.Add(this.labelZoom);
            this.Controls.Add(this.labelZm);
            this.Controls.Add(this.trackZoom);
            this.Name = "ZoomSettings";
            this.Size = new System.Drawing.Size(300, 150);
            ((System.ComponentModel.ISupportInitialize)(this.colorPicker)).EndInit();
            this.group1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            #endregion
        }
    }
}
