using System.Windows.Forms;
using System.Drawing;

namespace Dranefen.GUI.Controls
{
    partial class FolderSuggestResultControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private LinkLabel linkLabel;
        private Label subLabel;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.subLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // linkLabel
            // 
            this.linkLabel.AutoEllipsis = true;
            this.linkLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 136, 204);
            this.linkLabel.Location = new System.Drawing.Point(0, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.linkLabel.Size = new System.Drawing.Size(200, 18);
            this.linkLabel.TabIndex = 0;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "linkLabel";
            this.linkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 136, 204);
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // subLabel
            // 
            this.subLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.subLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7F);
            this.subLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.subLabel.Location = new System.Drawing.Point(0, 18);
            this.subLabel.Name = "subLabel";
            this.subLabel.Padding = new System.Windows.Forms.Padding(2, 0, 2, 2);
            this.subLabel.Size = new System.Drawing.Size(200, 14);
            this.subLabel.TabIndex = 1;
            this.subLabel.Text = "subLabel";
            // 
            // FolderSuggestResultControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.subLabel);
            this.Controls.Add(this.linkLabel);
            this.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F);
            this.Name = "FolderSuggestResultControl";
            this.Size = new System.Drawing.Size(200, 32);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
