using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Dranefen.GUI.Controls;

namespace Dranefen.GUI
{
	public class About : SkinnedForm
	{
        public About(string application, string version, string stage, Bitmap backgroundImage)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Appends to the designer caption rather than replacing it, e.g. application "X",
            // version "1.2", stage "Beta" gives "About X 1.2 Beta".
            this.Text += string.Format(" {0} {1} {2}", application, version, stage);
            label_Version.Text = string.Format("Version {0}", version);
            // Only a literal "{0}" token in the designer text is replaced by the current year;
            // text without the token is left as it is.
            lbl_Copyright.Text = lbl_Copyright.Text.Replace("{0}", DateTime.Now.Year.ToString());
            panel_CenterPanel.BackgroundImage = backgroundImage;
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not from the finalizer;
			// the base class is disposed in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region "Windows Form Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel_CenterPanel = new System.Windows.Forms.Panel();
            this.panel_BaseSharer = new Dranefen.GUI.Controls.VisionsSharer();
            this.textbox_Terms = new System.Windows.Forms.RichTextBox();
            this.lbl_website = new System.Windows.Forms.Label();
            this.lbl_Copyright = new System.Windows.Forms.Label();
            this.label_Version = new System.Windows.Forms.Label();
            this.ContainerPanel.SuspendLayout();
            this.panel_CenterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.panel_CenterPanel);
            this.ContainerPanel.Size = new System.Drawing.Size(500, 300);
            // 
            // panel_CenterPanel
            // 
            this.panel_CenterPanel.Controls.Add(this.panel_BaseSharer);
            this.panel_CenterPanel.Controls.Add(this.textbox_Terms);
            this.panel_CenterPanel.Controls.Add(this.lbl_website);
            this.panel_CenterPanel.Controls.Add(this.lbl_Copyright);
            this.panel_CenterPanel.Controls.Add(this.label_Version);
            this.panel_CenterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_CenterPanel.Location = new System.Drawing.Point(0, 0);
            this.panel_CenterPanel.Name = "panel_CenterPanel";
            this.panel_CenterPanel.Size = new System.Drawing.Size(500, 300);
            this.panel_CenterPanel.TabIndex = 0;
            // 
            // panel_BaseSharer
            // 
            this.panel_BaseSharer.Location = new System.Drawing.Point(373, 3);
            this.panel_BaseSharer.Name = "panel_BaseSharer";
            this.panel_BaseSharer.Size = new System.Drawing.Size(125, 24);
            this.panel_BaseSharer.TabIndex = 4;
            // 
            // textbox_Terms
            // 
            this.textbox_Terms.BackColor = System.Drawing.Color.White;
            this.textbox_Terms.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textbox_Terms.Location = new System.Drawing.Point(27, 90);
            this.textbox_Terms.Name = "textbox_Terms";
            this.textbox_Terms.ReadOnly = true;
            this.textbox_Terms.Size = new System.Drawing.Size(447, 155);
            this.textbox_Terms.TabIndex = 1;
            this.textbox_Terms.Text = "Portions of this software are Copyrighted to TorreNia. All rights reserved.  IS" +
                "PRO is a registered trademark. Copyright 1993-2008. All rights reserved.  Intell" +
                "iScanner is a registered trademark. Copyright 1998-2008. All rights reserved.";
            // 
            // lbl_website
            // 
            this.lbl_website.BackColor = System.Drawing.Color.Transparent;
            this.lbl_website.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_website.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lbl_website.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lbl_website.Location = new System.Drawing.Point(25, 248);
            this.lbl_website.Name = "lbl_website";
            this.lbl_website.Size = new System.Drawing.Size(450, 13);
            this.lbl_website.TabIndex = 2;
            this.lbl_website.Text = "www.product-home.example";
            this.lbl_website.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_website.Click += new System.EventHandler(this.lbl_Brand_Click);
            // 
            // lbl_Copyright
            // 
            this.lbl_Copyright.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Copyright.Font = new System.Drawing.Font("Tahoma", 7F);
            this.lbl_Copyright.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbl_Copyright.Location = new System.Drawing.Point(7, 274);
            this.lbl_Copyright.Name = "lbl_Copyright";
            this.lbl_Copyright.Size = new System.Drawing.Size(486, 12);
            this.lbl_Copyright.TabIndex = 3;
            this.lbl_Copyright.Text = "Copyright (c) 2011 EvlaLia, Prinevik. Inc. All rights reserved";
            this.lbl_Copyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_Version
            // 
            this.label_Version.BackColor = System.Drawing.Color.Transparent;
            this.label_Version.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label_Version.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label_Version.Location = new System.Drawing.Point(337, 65);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(142, 13);
            this.label_Version.TabIndex = 0;
            this.label_Version.Text = "Version 00.00.0001.0000";
            this.label_Version.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // About
            // 
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(510, 332);
            this.MaximumSize = new System.Drawing.Size(1290, 1001);
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.TopMost = true;
            this.ContainerPanel.ResumeLayout(false);
            this.panel_CenterPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region "Helper Functions"
        private void Navigate2URL(string sURL)
        {           
            // The wait cursor covers the shell launch; a failed launch is swallowed, so the dialog
            // stays open and the cursor is still reset.
            Cursor = Cursors.WaitCursor;
            try { System.Diagnostics.Process.Start(sURL); }
            catch { }; // do nothing
            this.Cursor = Cursors.Default;
        }
        #endregion

        #region "Control Events"
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The label's displayed text is the launch target, so changing that text changes where a
        /// click goes.
        /// </summary>
        private void lbl_Brand_Click(object sender, System.EventArgs e)
        {
            Navigate2URL(lbl_website.Text);
        }
        #endregion

        #region "Private Data Members"
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panel_CenterPanel;
        private Label label_Version;
        private Label lbl_Copyright; 
        private Label lbl_website;
		private RichTextBox textbox_Terms;
        private VisionsSharer panel_BaseSharer;
        #endregion

		
	}
}
