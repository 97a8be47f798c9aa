/*
 * A dialog where the user picks a JPEG quality factor and how it is reused. OK writes the factor
 * and the two radio-button choices into MainApplication.Configuration and closes with OK. Cancel
 * closes with Cancel and writes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GUI;
using MsgBox = Dranefen.GUI.MsgBox;

namespace Dranefen.Global
{
	#region JPEGQualityParamsDialog
	public class JPEGQualityParamsDialog : SkinnedForm
	{
		#region Fields
		private IContainer components;
		private Dranefen.GUI.Button bt_Anuluj;
		private Dranefen.GUI.Button bt_Ok;
		private JPEGQualityParamsPanel jpegQualityPanel;

		private Dranefen.GUI.RadioButton rb_AlwaysSame;
		private Dranefen.GUI.RadioButton rb_AlwaysAsk;
		private Dranefen.GUI.RadioButton rb_RememberInSession;
		#endregion

		#region Logic methods
		private void BtOkMouseClick(object sender, System.EventArgs e)
		{
			MainApplication.Configuration.DefaultJPEGQuality = jpegQualityPanel.QualityFactor;
			// With rb_AlwaysAsk checked, asking stays on and the session flag stays off;
			// rb_RememberInSession keeps asking on but sets the session flag.
			MainApplication.Configuration.AskForJpegQuality =  !rb_AlwaysSame.Checked;	
			MainApplication.Configuration.RememberJPEGQualityForThisSession = rb_RememberInSession.Checked;
			// AskForJpegQuality is false only when "always use these settings" is checked, so only
			// that choice shows the restart notice.
			if (!MainApplication.Configuration.AskForJpegQuality)
			{
				string msg = "Aby zastosować ustawienia, uruchom ponownie program.";
				MsgBox.Show(msg, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information, this);
			}
			// Setting DialogResult before Close makes ShowDialog return OK to the caller.
			DialogResult = DialogResult.OK;
			Close();
		}
        #endregion
    
        #region Properties
        /// <summary>
        /// Read straight from the panel rather than from Configuration, so it returns the panel's
        /// value even after Cancel.
        /// </summary>
        public long QualityFactor
        {
        	get { return jpegQualityPanel.QualityFactor; }
        }
        #endregion

		#region Constructor/Destructor
        public JPEGQualityParamsDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			this.bt_Ok = new Dranefen.GUI.Button();
			this.bt_Anuluj = new Dranefen.GUI.Button();
			this.jpegQualityPanel = new Dranefen.Global.JPEGQualityParamsPanel();
			this.rb_AlwaysAsk = new Dranefen.GUI.RadioButton();
			this.rb_AlwaysSame = new Dranefen.GUI.RadioButton();
			this.rb_RememberInSession = new Dranefen.GUI.RadioButton();
			this.ContainerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.jpegQualityPanel);
			this.ContainerPanel.Controls.Add(this.rb_RememberInSession);
			this.ContainerPanel.Controls.Add(this.rb_AlwaysSame);
			this.ContainerPanel.Controls.Add(this.rb_AlwaysAsk);
			this.ContainerPanel.Controls.Add(this.bt_Anuluj);
			this.ContainerPanel.Controls.Add(this.bt_Ok);
			this.ContainerPanel.Size = new System.Drawing.Size(365, 142);
			// 
			// bt_Ok
			// 
			this.bt_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bt_Ok.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.bt_Ok.Image = null;
			this.bt_Ok.Location = new System.Drawing.Point(282, 117);
			this.bt_Ok.Name = "bt_Ok";
			this.bt_Ok.Size = new System.Drawing.Size(80, 22);
			this.bt_Ok.SkinPath = "Skins/Default.png";
			this.bt_Ok.TabIndex = 0;
			this.bt_Ok.Text = "OK";
			this.bt_Ok.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bt_Ok.Click += new System.EventHandler(this.BtOkMouseClick);
			// 
			// bt_Anuluj
			// 
			this.bt_Anuluj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bt_Anuluj.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.bt_Anuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_Anuluj.Image = null;
			this.bt_Anuluj.Location = new System.Drawing.Point(199, 117);
			this.bt_Anuluj.Name = "bt_Anuluj";
			this.bt_Anuluj.Size = new System.Drawing.Size(80, 22);
			this.bt_Anuluj.SkinPath = "Skins/Default.png";
			this.bt_Anuluj.TabIndex = 5;
			this.bt_Anuluj.Text = "Anuluj";
			this.bt_Anuluj.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bt_Anuluj.Click += delegate(object sender, EventArgs e) {
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				Close();
			};
			// 
			// jpegQualityPanel
			// 
			this.jpegQualityPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.jpegQualityPanel.Location = new System.Drawing.Point(0, 0);
			this.jpegQualityPanel.Name = "jpegQualityPanel";
			this.jpegQualityPanel.SettingsEventDelay = 250;
			this.jpegQualityPanel.Size = new System.Drawing.Size(365, 55);
			this.jpegQualityPanel.TabIndex = 1;
			// 
			// rb_AlwaysAsk
			// 
			this.rb_AlwaysAsk.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.rb_AlwaysAsk.Checked = false;
			this.rb_AlwaysAsk.Location = new System.Drawing.Point(3, 96);
			this.rb_AlwaysAsk.Name = "rb_AlwaysAsk";
			this.rb_AlwaysAsk.Pushed = false;
			this.rb_AlwaysAsk.Size = new System.Drawing.Size(247, 16);
			this.rb_AlwaysAsk.SkinPath = "Skins/Controls/RadioButton.png";
			this.rb_AlwaysAsk.TabIndex = 4;
			this.rb_AlwaysAsk.Text = "Zawsze pytaj przy operacjach wymagających wyboru";
			this.rb_AlwaysAsk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rb_AlwaysSame
			// 
			this.rb_AlwaysSame.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.rb_AlwaysSame.Checked = false;
			this.rb_AlwaysSame.Location = new System.Drawing.Point(3, 79);
			this.rb_AlwaysSame.Name = "rb_AlwaysSame";
			this.rb_AlwaysSame.Pushed = false;
			this.rb_AlwaysSame.Size = new System.Drawing.Size(209, 16);
			this.rb_AlwaysSame.SkinPath = "Skins/Controls/RadioButton.png";
			this.rb_AlwaysSame.TabIndex = 3;
			this.rb_AlwaysSame.Text = "Zawsze używaj poniższych ustawień";
			this.rb_AlwaysSame.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rb_RememberInSession
			// 
			this.rb_RememberInSession.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.rb_RememberInSession.Checked = true;
			this.rb_RememberInSession.Location = new System.Drawing.Point(3, 61);
			this.rb_RememberInSession.Name = "rb_RememberInSession";
			this.rb_RememberInSession.Pushed = false;
			this.rb_RememberInSession.Size = new System.Drawing.Size(159, 16);
			this.rb_RememberInSession.SkinPath = "Skins/Controls/RadioButton.png";
			this.rb_RememberInSession.TabIndex = 2;
			this.rb_RememberInSession.Text = "Zapamiętaj w tej sesji";
			this.rb_RememberInSession.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// JPEGQualityParamsDialog
			// 
			this.AcceptButton = this.bt_Ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bt_Anuluj;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(375, 174);
			this.MaximumSize = new System.Drawing.Size(1290, 745);
			this.Name = "JPEGQualityParamsDialog";
			this.ShowInTaskbar = false;
			this.Text = "Ustawienia zapisu obrazów";
			this.ContainerPanel.ResumeLayout(false);
			this.ContainerPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
    }
	#endregion
}
