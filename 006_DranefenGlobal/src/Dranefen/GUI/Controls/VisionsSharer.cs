using System;
using System.Windows.Forms;
using Dranefen.Global.Recommendation;

namespace Dranefen.GUI.Controls
{
    /// <summary>
    /// A small strip with the social network logos; clicking one opens its sharing page through
    /// SharingManager (source SharingControl).
    /// </summary>
    public class VisionsSharer : UserControl
    {
        private System.Windows.Forms.Label shareLabel;
        private System.Windows.Forms.PictureBox facebookBox;
        private System.Windows.Forms.PictureBox twitterBox;

        public VisionsSharer()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.shareLabel = new System.Windows.Forms.Label();
            this.facebookBox = new System.Windows.Forms.PictureBox();
            this.twitterBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.facebookBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.twitterBox)).BeginInit();
            this.SuspendLayout();
            // 
            // shareLabel
            // 
            this.shareLabel.Location = new System.Drawing.Point(0, 5);
            this.shareLabel.Name = "shareLabel";
            this.shareLabel.Size = new System.Drawing.Size(71, 14);
            this.shareLabel.TabIndex = 0;
            this.shareLabel.Text = "Share it:";
            this.shareLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // facebookBox
            // 
            this.facebookBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.facebookBox.Image = Dranefen.Properties.Resources.FacebookLogo;
            this.facebookBox.Location = new System.Drawing.Point(74, 1);
            this.facebookBox.Name = "facebookBox";
            this.facebookBox.Size = new System.Drawing.Size(22, 22);
            this.facebookBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.facebookBox.TabIndex = 1;
            this.facebookBox.TabStop = false;
            this.facebookBox.Click += delegate(object sender, EventArgs e)
            {
                SharingManager.Share(SocialNetworks.Facebook, SharingManager.Sources.SharingControl);
            };
            // 
            // twitterBox
            // 
            this.twitterBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.twitterBox.Image = Dranefen.Properties.Resources.TwitterLogo;
            this.twitterBox.Location = new System.Drawing.Point(100, 1);
            this.twitterBox.Name = "twitterBox";
            this.twitterBox.Size = new System.Drawing.Size(22, 22);
            this.twitterBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.twitterBox.TabIndex = 2;
            this.twitterBox.TabStop = false;
            this.twitterBox.Click += delegate(object sender, EventArgs e)
            {
                SharingManager.Share(SocialNetworks.Twitter, SharingManager.Sources.SharingControl);
            };
            // 
            // VisionsSharer
            // 
            this.Controls.Add(this.shareLabel);
            this.Controls.Add(this.facebookBox);
            this.Controls.Add(this.twitterBox);
            this.Name = "VisionsSharer";
            this.Size = new System.Drawing.Size(125, 24);
            ((System.ComponentModel.ISupportInitialize)(this.facebookBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.twitterBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
