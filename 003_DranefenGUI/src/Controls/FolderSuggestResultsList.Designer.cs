using System;
using System.Windows.Forms;
using System.Drawing;
using Dranefen.GUI;
using Dranefen.GUI.Components;

namespace Dranefen.GUI.Controls
{
    // The designer meant the framework panel and picture box, not the skinned ones of Dranefen.GUI.
    using Panel = System.Windows.Forms.Panel;
    using PictureBox = System.Windows.Forms.PictureBox;

    partial class FolderSuggestResultsList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ControlsList itemsList;
        private Panel header;
        private Label headerText;
        private Panel topLeftBox;
        private PictureBox loadingIcon;
        private Panel headerControls;
        private Dranefen.GUI.Components.ToolTip toolTip;
        private Panel contentFrame;
        private IconButton cancelBtn;
        private SimplePanel simplePanel1;
        private Label lbCacheStats;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderSuggestResultsList));
            this.simplePanel1 = new Dranefen.GUI.SimplePanel();
            this.contentFrame = new System.Windows.Forms.Panel();
            this.itemsList = new Dranefen.GUI.ControlsList();
            this.header = new System.Windows.Forms.Panel();
            this.topLeftBox = new System.Windows.Forms.Panel();
            this.cancelBtn = new Dranefen.GUI.IconButton();
            this.headerControls = new System.Windows.Forms.Panel();
            this.lbCacheStats = new System.Windows.Forms.Label();
            this.headerText = new System.Windows.Forms.Label();
            this.loadingIcon = new System.Windows.Forms.PictureBox();
            this.toolTip = new Dranefen.GUI.Components.ToolTip();
            this.simplePanel1.SuspendLayout();
            this.header.SuspendLayout();
            this.headerControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingIcon)).BeginInit();
            this.topLeftBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // simplePanel1
            // 
            this.simplePanel1.BottomBorderColor = System.Drawing.Color.LightGray;
            this.simplePanel1.Controls.Add(this.contentFrame);
            this.simplePanel1.Controls.Add(this.itemsList);
            this.simplePanel1.Controls.Add(this.header);
            this.simplePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simplePanel1.LeftBorderColor = System.Drawing.Color.LightGray;
            this.simplePanel1.Location = new System.Drawing.Point(0, 0);
            this.simplePanel1.Name = "simplePanel1";
            this.simplePanel1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.simplePanel1.RightBorderColor = System.Drawing.Color.LightGray;
            this.simplePanel1.Size = new System.Drawing.Size(302, 202);
            this.simplePanel1.TabIndex = 0;
            this.toolTip.SetToolTip(this.simplePanel1, "");
            this.simplePanel1.TopBorderColor = System.Drawing.Color.LightGray;
            // 
            // contentFrame
            // 
            this.contentFrame.BackColor = System.Drawing.Color.LightGray;
            this.contentFrame.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.contentFrame.Location = new System.Drawing.Point(1, 175);
            this.contentFrame.Name = "contentFrame";
            this.contentFrame.Size = new System.Drawing.Size(300, 1);
            this.contentFrame.TabIndex = 2;
            this.toolTip.SetToolTip(this.contentFrame, "");
            // 
            // itemsList
            // 
            this.itemsList.AutoScroll = true;
            this.itemsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemsList.Location = new System.Drawing.Point(1, 0);
            this.itemsList.MouseWheelOn = true;
            this.itemsList.Name = "itemsList";
            this.itemsList.Size = new System.Drawing.Size(300, 176);
            this.itemsList.TabIndex = 0;
            this.toolTip.SetToolTip(this.itemsList, "");
            this.itemsList.VerticalSpacing = 0;
            // 
            // header
            // 
            this.header.Controls.Add(this.headerControls);
            this.header.Controls.Add(this.loadingIcon);
            this.header.Controls.Add(this.topLeftBox);
            this.header.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.header.Location = new System.Drawing.Point(1, 176);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(300, 25);
            this.header.TabIndex = 0;
            this.toolTip.SetToolTip(this.header, "");
            // 
            // topLeftBox
            // 
            this.topLeftBox.Controls.Add(this.cancelBtn);
            this.topLeftBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.topLeftBox.Location = new System.Drawing.Point(0, 0);
            this.topLeftBox.Name = "topLeftBox";
            this.topLeftBox.Size = new System.Drawing.Size(25, 25);
            this.topLeftBox.TabIndex = 4;
            this.toolTip.SetToolTip(this.topLeftBox, "");
            // 
            // cancelBtn
            // 
            this.cancelBtn.BaseColor = System.Drawing.Color.Empty;
            this.cancelBtn.Image = c.dq();
            this.cancelBtn.Location = new System.Drawing.Point(1, 1);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(24, 24);
            this.cancelBtn.SkinPath = "control.search.cancel";
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.cancelBtn, "");
            this.cancelBtn.Click += new System.EventHandler(this.statusIcon_Click);
            // 
            // headerControls
            // 
            this.headerControls.Controls.Add(this.lbCacheStats);
            this.headerControls.Controls.Add(this.headerText);
            this.headerControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerControls.Location = new System.Drawing.Point(46, 0);
            this.headerControls.Name = "headerControls";
            this.headerControls.Size = new System.Drawing.Size(254, 25);
            this.headerControls.TabIndex = 5;
            this.toolTip.SetToolTip(this.headerControls, "");
            // 
            // lbCacheStats
            // 
            this.lbCacheStats.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbCacheStats.Location = new System.Drawing.Point(210, 0);
            this.lbCacheStats.Name = "lbCacheStats";
            this.lbCacheStats.Size = new System.Drawing.Size(44, 25);
            this.lbCacheStats.TabIndex = 1;
            this.lbCacheStats.Text = "Caching";
            this.lbCacheStats.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip.SetToolTip(this.lbCacheStats, "");
            this.lbCacheStats.Visible = false;
            // 
            // headerText
            // 
            this.headerText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerText.ForeColor = System.Drawing.Color.Gray;
            this.headerText.Location = new System.Drawing.Point(0, 0);
            this.headerText.Name = "headerText";
            this.headerText.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.headerText.Size = new System.Drawing.Size(254, 25);
            this.headerText.TabIndex = 0;
            this.headerText.Text = "Searching ...";
            this.headerText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.headerText, "");
            // 
            // loadingIcon
            // 
            this.loadingIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.loadingIcon.Image = ((System.Drawing.Image)(resources.GetObject("loadingIcon.Image")));
            this.loadingIcon.Location = new System.Drawing.Point(25, 0);
            this.loadingIcon.Name = "loadingIcon";
            this.loadingIcon.Padding = new System.Windows.Forms.Padding(4, 6, 3, 6);
            this.loadingIcon.Size = new System.Drawing.Size(21, 25);
            this.loadingIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.loadingIcon.TabIndex = 0;
            this.loadingIcon.TabStop = false;
            this.toolTip.SetToolTip(this.loadingIcon, "");
            this.loadingIcon.Visible = false;
            // 
            // FolderSuggestResultsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.simplePanel1);
            this.Name = "FolderSuggestResultsList";
            this.Size = new System.Drawing.Size(302, 202);
            this.toolTip.SetToolTip(this, "");
            this.simplePanel1.ResumeLayout(false);
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            this.headerControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.loadingIcon)).EndInit();
            this.topLeftBox.ResumeLayout(false);
            this.topLeftBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
