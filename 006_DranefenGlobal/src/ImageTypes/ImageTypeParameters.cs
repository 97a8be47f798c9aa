using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dranefen.ImageTypes
{
    /// <summary>
    /// Settings panel of one image format: supplies the codec and the encoder parameters to save
    /// with. This base serves formats without settings (no parameters); format panels such as the
    /// JPEG one override the members and call InitiateSettingChangedEvent when a setting changes.
    /// SettingChanged is raised SettingsEventDelay milliseconds after the last change, so quick
    /// changes (a dragged slider) raise it once.
    /// </summary>
    public class ImageTypeParameters : UserControl
    {
        private ImageCodecInfo codec;
        private int settingsEventDelay;
        private Timer delayTimer;

        public event EventHandler SettingChanged;

        protected ImageTypeParameters()
        {
        }

        public ImageTypeParameters(ImageCodecInfo codec)
        {
            this.codec = codec;
        }

        public virtual ImageCodecInfo Codec
        {
            get { return this.codec; }
        }

        /// <summary>Null when the format is saved without parameters.</summary>
        public virtual EncoderParameters Parameters
        {
            get { return null; }
        }

        public virtual bool HasSettings
        {
            get { return false; }
        }

        public virtual void ResetSettings()
        {
        }

        public virtual void SaveCurrentParameters()
        {
        }

        /// <summary>Milliseconds to wait after a change before SettingChanged; 0 raises it at once.</summary>
        [DefaultValue(0)]
        public int SettingsEventDelay
        {
            get { return this.settingsEventDelay; }
            set { this.settingsEventDelay = value; }
        }

        /// <summary>Drops a SettingChanged that is still waiting for its delay.</summary>
        public void ResetEventCalls()
        {
            if (this.delayTimer != null)
                this.delayTimer.Stop();
        }

        protected void InitiateSettingChangedEvent()
        {
            if (this.settingsEventDelay <= 0)
            {
                this.OnSettingChanged();
                return;
            }
            if (this.delayTimer == null)
            {
                this.delayTimer = new Timer();
                this.delayTimer.Tick += delegate(object sender, EventArgs e)
                {
                    this.delayTimer.Stop();
                    this.OnSettingChanged();
                };
            }
            this.delayTimer.Stop();
            this.delayTimer.Interval = this.settingsEventDelay;
            this.delayTimer.Start();
        }

        private void OnSettingChanged()
        {
            if (this.SettingChanged != null)
                this.SettingChanged(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.delayTimer != null)
            {
                this.delayTimer.Dispose();
                this.delayTimer = null;
            }
            base.Dispose(disposing);
        }
    }
}
