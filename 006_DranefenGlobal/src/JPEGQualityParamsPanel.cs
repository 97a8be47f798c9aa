/*
 * Lets the user pick a JPEG quality, either from fixed preset profiles or from a trackbar for a
 * custom value, and turns it into the encoder settings for saving JPEG images. The constructor
 * builds the controls, fills the profile list and the selector in the same order, and then selects
 * the quality saved in the configuration. Picking a preset shows its hint and moves the trackbar
 * to match. Moving the trackbar by hand switches the selector to the last (custom) entry.
 * QualityFactor reads whichever source is showing, and both Parameters and SaveCurrentParameters
 * use it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Dranefen.Imaging;
using Dranefen.General;
using System.Drawing.Imaging;
using Dranefen.ImageTypes;
using Dranefen.GUI;

namespace Dranefen.Global
{
    /// <summary>
    /// Control aimed to fill ImageType.JPEGParameters with required encoder parameters
    /// </summary>
    public partial class JPEGQualityParamsPanel : ImageTypeParameters
    {
        #region Privates

        private sealed partial class QualityProfileEntry
        {
            /// <summary>
            /// Encoder quality of the profile; -1 marks the custom entry, which takes its value
            /// from the trackbar.
            /// </summary>
            private long fQuality;
            private string fName;
            private string fHint;

            public long Quality
            {
                get { return fQuality; }
                private set { fQuality = value; }
            }

            public string Name
            {
                get { return fName; }
                private set { fName = value; }
            }

            public string Hint
            {
                get { return fHint; }
                private set { fHint = value; }
            }
        }

        /// <summary>
        /// Set by the selector's SelectedIndexChanged handler while it moves the trackbar, so
        /// FQualityTrackBar_ValueChanged does not send the selection back to the custom entry.
        /// </summary>
        private bool FInternallyChanging = false;

        private List <QualityProfileEntry> FQualityProfiles = new List<QualityProfileEntry> ();
        /// <summary>
        /// Index into FQualityProfiles, so 1 is the entry with quality 80.
        /// </summary>
        private int FDefaultProfile = 1;

        #endregion Privates


        #region Construction and initialization

        /// <summary>
        /// Construct instance
        /// </summary>
        public JPEGQualityParamsPanel() : base()
        {
            // The order matters: the selector must exist before profiles fill it, and profiles
            // must exist before InitializeValues selects an index that the change handler uses to
            // read FQualityProfiles.
            InitializeComponent();
            InitializeProfiles ();
            InitializeValues ();
        }

        private void InitializeProfiles()
        {
            QualityProfileEntry qpe;

            FQualityProfiles.Add(new QualityProfileEntry(95, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_WebOptimized, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_WebOptimized));
            FQualityProfiles.Add(new QualityProfileEntry(80, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Default, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_Default));
            FQualityProfiles.Add(new QualityProfileEntry(60, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Low, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_Low));
            FQualityProfiles.Add(new QualityProfileEntry(30, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_LowBand, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_LowBand));
            // The custom entry must stay last, because FQualityTrackBar_ValueChanged selects it as
            // Count - 1 and the selector handler recognises it by its -1 quality.
            FQualityProfiles.Add(new QualityProfileEntry(-1, Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Custom));

            foreach(QualityProfileEntry q in FQualityProfiles)
            {
                qpe = q;

                // Items are added in list order, so a selector index is also an FQualityProfiles
                // index, and GetQualityValueInternal relies on that.
                if (qpe.Quality >= 0)
                    FQualityProfileSelector.Items.Add(string.Format(Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_ItemWithHint, qpe.Name, qpe.Quality));
                else
                    FQualityProfileSelector.Items.Add(string.Format(Resources.GlobalConfiguration_OptionsPage_JPEGQualityParams_Item, qpe.Name));
            }
        }

        private void InitializeValues()
        {
            // Setting the index runs the selector handler, which moves the trackbar to the
            // profile's quality (80 here).
            FQualityProfileSelector.SelectedIndex = FDefaultProfile;

            // This assignment is outside the FInternallyChanging guard, so when ValueChanged fires
            // the handler switches the selector to the custom entry; the steps below then pick the
            // final selection.
            FQualityTrackBar.Value = 100; //set start value

            // get existing profile to select
            long DefaultQuality = Global.MainApplication.Configuration.DefaultJPEGQuality;

            // Example: a stored 95 matches the profile at index 0, while a stored 70 matches no
            // profile and ends up as a custom value of 70 on the trackbar.
            if (DefaultQuality >=0 && DefaultQuality <= 100) // Can be -1 (not set)
            {
                bool custom = true;

                //
                // If there is existing defined profile with this quality -
                //   select it
                //
                for (int i = 0; i < FQualityProfiles.Count; i++)
                {
                    // The custom entry's -1 never matches here, because DefaultQuality is at least
                    // 0 in this branch.
                    if (FQualityProfiles[i].Quality == DefaultQuality)
                    {
                        FQualityProfileSelector.SelectedIndex = i;
                        custom = false;
                        break;
                    }
                }

                if (custom)
                {
                    // Moving the trackbar switches the selector to the custom entry through the
                    // ValueChanged handler, so the trackbar panel is the one shown.
                    FQualityTrackBar.Value = (int)DefaultQuality;
                }
            }
            else
            {
                //
                // Default quality was not set or is not supported - 
                //    use default profile
                //
                FQualityProfileSelector.SelectedIndex = FDefaultProfile;
            }
        }
        #endregion 



        public long QualityFactor
        {
            get 
            {   
                // The trackbar panel is shown only while the custom entry is selected, so a preset
                // gives its fixed quality and custom gives the trackbar value.
                return FQualityPanelsHost.SelectedPanel == FQualityTrackBarPanel ? FQualityTrackBar.Value : GetQualityValue ();
            }
        }

        private long GetQualityValue()
        {
            return Dranefen.General.InvokeManager.Generic.InvokeMethod(this, GetQualityValueInternal);
        }

        private long GetQualityValueInternal()
        {
            // Needs a valid selection, because an index of -1 would throw here.
            return FQualityProfiles[FQualityProfileSelector.SelectedIndex].Quality;
        }


        #region Events

        private void FQualityTrackBar_ValueChanged(object sender, EventArgs e)
        {
            FQualityLabel.Text = string.Format(Resources.GlobalConfiguration_OptionsPage_Strings_JPEGQualityParams_QualityValue, FQualityTrackBar.Value);

            // Any trackbar move that does not come from the selector handler turns the choice into
            // a custom value.
            if (!FInternallyChanging) FQualityProfileSelector.SelectedIndex = FQualityProfiles.Count - 1; //set custom profile

            InitiateSettingChangedEvent();
        }

        #endregion


        #region ISettingsPanel Members

        public override void ResetSettings()
        {
            // Selecting the default profile runs the selector handler, which brings the trackbar
            // and hint back in line (quality 80).
            FQualityProfileSelector.SelectedIndex = FDefaultProfile;
        }

        public override bool HasSettings
        {
            get { return true; }
        }

        #endregion

        #region ImageTypeParameters Members

        public override EncoderParameters Parameters
        {
            get 
            {
                EncoderParameters eps = new EncoderParameters(1);
                // The quality is passed as a long, and the value comes from QualityFactor.
                eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, this.QualityFactor); 
                return eps;
            }
        }

        public override ImageCodecInfo Codec
        {
            get { return ImagingHelpers.GetCodecFromFormat(ImageFormat.Jpeg); }
        }

        #endregion

        #region ISettingsPanel Members


        public override void SaveCurrentParameters()
        {
            base.SaveCurrentParameters();
            // The stored value is read again by InitializeValues the next time a panel is built,
            // to restore the selection.
            MainApplication.Configuration.DefaultJPEGQuality = this.QualityFactor;
        }

        #endregion

        #region Designer GUI

#pragma warning disable 1591  // disable warning about missing XML documentation

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region InitializeComponents

        /// <summary> 
        /// Required method for Designer support - do not modify visual properties in the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FQualityProfileSelector = new System.Windows.Forms.ComboBox();
            this.FQualityLabel = new System.Windows.Forms.Label();
            this.FQualityTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.FQualityPanelsHost = new Dranefen.GUI.PanelsHost();
            this.FPresetNamsPanel = new Dranefen.GUI.HostedPanel();
            this.FQualityProfileDescriptionLabel = new System.Windows.Forms.Label();
            this.FQualityTrackBarPanel = new Dranefen.GUI.HostedPanel();
            this.FQualityPresetLabel = new System.Windows.Forms.Label();
            this.FQualityPanelsHost.SuspendLayout();
            this.FPresetNamsPanel.SuspendLayout();
            this.FQualityTrackBarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // FQualityProfileSelector
            // 
            this.FQualityProfileSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FQualityProfileSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FQualityProfileSelector.FormattingEnabled = true;
            this.FQualityProfileSelector.Location = new System.Drawing.Point(51, 3);
            this.FQualityProfileSelector.Name = "FQualityProfileSelector";
            this.FQualityProfileSelector.Size = new System.Drawing.Size(331, 21);
            this.FQualityProfileSelector.TabIndex = 0;
            this.FQualityProfileSelector.SelectedIndexChanged += (e, args) =>
            {
                QualityProfileEntry qpe = FQualityProfiles[FQualityProfileSelector.SelectedIndex];

                if (qpe.Quality == -1)
                {
                    FQualityPanelsHost.SelectedPanel = FQualityTrackBarPanel;
                }
                else
                {
                    FInternallyChanging = true;

                    FQualityProfileDescriptionLabel.Text = qpe.Hint;

                    FQualityPanelsHost.SelectedPanel = FPresetNamsPanel;

                    FQualityTrackBar.Value = (int)GetQualityValue ();
                    
                    FInternallyChanging = false;
                }
                InitiateSettingChangedEvent();
            };
            // 
            // FQualityLabel
            // 
            this.FQualityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FQualityLabel.AutoSize = true;
            this.FQualityLabel.Location = new System.Drawing.Point(294, 7);
            this.FQualityLabel.Name = "FQualityLabel";
            this.FQualityLabel.Size = new System.Drawing.Size(33, 13);
            this.FQualityLabel.TabIndex = 8;
            this.FQualityLabel.Text = "80%";
            this.FQualityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FQualityTrackBar
            // 
            this.FQualityTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FQualityTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.FQualityTrackBar.CustomValues = null;
            this.FQualityTrackBar.ImageList = null;
            this.FQualityTrackBar.LineRulerThickness = ((byte)(1));
            this.FQualityTrackBar.Location = new System.Drawing.Point(0, 1);
            this.FQualityTrackBar.Maximum = 100;
            this.FQualityTrackBar.Minimum = 1;
            this.FQualityTrackBar.Name = "FQualityTrackBar";
            this.FQualityTrackBar.Pushed = false;
            this.FQualityTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.FQualityTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.LinesAlnig;
            this.FQualityTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.FQualityTrackBar.Size = new System.Drawing.Size(296, 26);
            this.FQualityTrackBar.TabIndex = 7;
            this.FQualityTrackBar.Text = "Quality";
            this.FQualityTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.FQualityTrackBar.Value = 100;
            this.FQualityTrackBar.ValuesFormat = "";
            this.FQualityTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.FQualityTrackBar_ValueChanged);
            // 
            // FQualityPanelsHost
            // 
            this.FQualityPanelsHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FQualityPanelsHost.Controls.Add(this.FPresetNamsPanel);
            this.FQualityPanelsHost.Controls.Add(this.FQualityTrackBarPanel);
            this.FQualityPanelsHost.Location = new System.Drawing.Point(51, 25);
            this.FQualityPanelsHost.Name = "FQualityPanelsHost";
            this.FQualityPanelsHost.SelectedIndex = 0;
            this.FQualityPanelsHost.SelectedPanel = this.FPresetNamsPanel;
            this.FQualityPanelsHost.Size = new System.Drawing.Size(331, 30);
            this.FQualityPanelsHost.TabIndex = 10;
            // 
            // FPresetNamsPanel
            // 
            this.FPresetNamsPanel.Controls.Add(this.FQualityProfileDescriptionLabel);
            this.FPresetNamsPanel.Image = null;
            this.FPresetNamsPanel.Location = new System.Drawing.Point(0, 0);
            this.FPresetNamsPanel.Name = "FPresetNamsPanel";
            this.FPresetNamsPanel.Size = new System.Drawing.Size(331, 30);
            this.FPresetNamsPanel.TabFontColor = System.Drawing.Color.Empty;
            this.FPresetNamsPanel.Text = "PreestsPanel";
            // 
            // FQualityProfileDescriptionLabel
            // 
            this.FQualityProfileDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FQualityProfileDescriptionLabel.AutoEllipsis = true;
            this.FQualityProfileDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.FQualityProfileDescriptionLabel.Location = new System.Drawing.Point(-2, 3);
            this.FQualityProfileDescriptionLabel.Name = "FQualityProfileDescriptionLabel";
            this.FQualityProfileDescriptionLabel.Size = new System.Drawing.Size(330, 27);
            this.FQualityProfileDescriptionLabel.TabIndex = 0;
            this.FQualityProfileDescriptionLabel.Text = "label2";
            // 
            // FQualityTrackBarPanel
            // 
            this.FQualityTrackBarPanel.Controls.Add(this.FQualityTrackBar);
            this.FQualityTrackBarPanel.Controls.Add(this.FQualityLabel);
            this.FQualityTrackBarPanel.Image = null;
            this.FQualityTrackBarPanel.Location = new System.Drawing.Point(0, 0);
            this.FQualityTrackBarPanel.Name = "FQualityTrackBarPanel";
            this.FQualityTrackBarPanel.Size = new System.Drawing.Size(331, 30);
            this.FQualityTrackBarPanel.TabFontColor = System.Drawing.Color.Empty;
            this.FQualityTrackBarPanel.Text = "TrackBar";
            // 
            // FQualityPresetLabel
            // 
            this.FQualityPresetLabel.AutoSize = true;
            this.FQualityPresetLabel.Location = new System.Drawing.Point(3, 6);
            this.FQualityPresetLabel.Name = "FQualityPresetLabel";
            this.FQualityPresetLabel.Size = new System.Drawing.Size(42, 13);
            this.FQualityPresetLabel.TabIndex = 11;
            this.FQualityPresetLabel.Text = "Preset:";
            // 
            // JPEGQualityParamsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FQualityPresetLabel);
            this.Controls.Add(this.FQualityPanelsHost);
            this.Controls.Add(this.FQualityProfileSelector);
            this.Name = "JPEGQualityParamsPanel";
            this.Size = new System.Drawing.Size(385, 57);
            this.FQualityPanelsHost.ResumeLayout(false);
            this.FPresetNamsPanel.ResumeLayout(false);
            this.FQualityTrackBarPanel.ResumeLayout(false);
            this.FQualityTrackBarPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox FQualityProfileSelector;
        private System.Windows.Forms.Label FQualityLabel;
        private GUI.HorizontalTrackBar FQualityTrackBar;
        private GUI.PanelsHost FQualityPanelsHost;
        private GUI.HostedPanel FPresetNamsPanel;
        private System.Windows.Forms.Label FQualityProfileDescriptionLabel;
        private GUI.HostedPanel FQualityTrackBarPanel;
        private System.Windows.Forms.Label FQualityPresetLabel;
#pragma warning restore 1591
        #endregion
    }
}
