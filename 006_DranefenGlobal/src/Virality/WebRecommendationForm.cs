/*
 * Shows a fixed-size skinned dialog that hosts a web browser, with a "Don't show again" checkbox
 * panel that starts hidden. ShowCheckBox creates an OnIdleCommand whose Idle handler makes that
 * panel visible. The browser's progress, navigation and completed-document events touch the
 * command, and a URL with port -1 stops it instead. The checkbox state is copied into
 * DontShowAgain, and showing any instance sets a static session flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dranefen.General;
using Dranefen.General.Web;
using Dranefen.GUI;

namespace Dranefen.Global.Virality
{
    public class WebRecommendationForm : SkinnedForm
    {
        /// <summary>
        /// Static, so it is shared by every instance and becomes true when any of them is first
        /// shown; nothing in this class resets it.
        /// </summary>
        public static bool ShowedInThisSession;

        static WebRecommendationForm()
        {

        }

        public WebRecommendationForm()
        {
            InitializeComponent();
        }

        
        private OnIdleCommand m_idleCmmand;


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            ShowedInThisSession = true;
        }


        /// <summary>
        /// The panel can appear only after this call, since the browser handlers skip the command
        /// while m_idleCmmand is null.
        /// </summary>
        public void ShowCheckBox()
        {
            m_idleCmmand = new OnIdleCommand();
            m_idleCmmand.Interval = 1000;
            m_idleCmmand.Idle += delegate(object sender, EventArgs e) 
            {
                InvokeManager.SetVisible(m_showInvitationForLaterPanel, true);
            };

            m_idleCmmand.Touch();
        }


        /// <summary>
        /// Written by the checkbox's CheckedChanged handler and by the property setter; the setter
        /// does not update the checkbox.
        /// </summary>
        private bool m_dontShowAgain = false;

        [System.ComponentModel.DefaultValue(false)]
        public bool DontShowAgain
        {
            get { return m_dontShowAgain; }
            set { m_dontShowAgain = value; }
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Stopping the command here keeps its Idle handler from revealing the panel while the
            // form is closing.
            if (m_idleCmmand != null)
                m_idleCmmand.Stop();

            base.OnClosing(e);
        }
        
       
        private void m_webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            if (m_idleCmmand != null)
                m_idleCmmand.Touch();
        }

        
        private void m_webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Check_CloseCommand(e.Url);
        } 
         
        private void m_webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            Check_CloseCommand(e.Url);
        }

        private void Check_CloseCommand(Uri url)
        {
            // Uri.Port is -1 for a scheme with no default port and no explicit port, e.g. an
            // about: URL. Such a URL stops the command; any other URL touches it.
            if (url.Port == -1)
            {
                if (m_idleCmmand != null)
                    m_idleCmmand.Stop();
                return;
            }
            else
            {
                if (m_idleCmmand != null)
                    m_idleCmmand.Touch();
            }
        }

        #region "Public Methods"

        /// <summary>
        /// Checks whether or not the service used for sending recommendations is available
        /// </summary>
        public bool IsConnectionAvailable()
        {
            string statusDescription;
            // Forwards to the overload below and discards the status text.
            return IsConnectionAvailable(out statusDescription);
        }

        /// <summary>
        /// Checks whether or not the service used for sending recommendations is available
        /// </summary>
        /// <returns>Returns true when the service is available</returns>
        public bool IsConnectionAvailable(out string statusDescription)
        {
            // Probes the default send-box home page URL, not the page currently shown in the
            // browser.
            string url = DefaultSendBoxForm.DefaultHomePageUrl;
            return Services.IsConnectionAvailable(url, out statusDescription);
        }

        #endregion

        #region "Disposal"
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Windows Form Designer generated code"

        /// <summary> 
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            m_webBrowser = new System.Windows.Forms.WebBrowser();
            m_showInvitationForLaterCbox = new Dranefen.GUI.CheckBox();
            m_showInvitationForLaterPanel = new SimplePanel();
            ContainerPanel.SuspendLayout();
            m_showInvitationForLaterPanel.SuspendLayout();
            this.SuspendLayout();
            ContainerPanel.Controls.Add(m_showInvitationForLaterPanel);
            ContainerPanel.Controls.Add(m_webBrowser);
            ContainerPanel.Size = new System.Drawing.Size(475, 516);

            m_webBrowser.AllowWebBrowserDrop = false;
            m_webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            m_webBrowser.Location = new System.Drawing.Point(0, 0);
            m_webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			m_webBrowser.Name = "m_webBrowser";
			m_webBrowser.ScrollBarsEnabled = false;
            m_webBrowser.Size = new System.Drawing.Size(475, 516);
            m_webBrowser.TabIndex = 0;
            m_webBrowser.Url = new System.Uri(string.Empty, System.UriKind.Relative);

            m_webBrowser.ProgressChanged += new WebBrowserProgressChangedEventHandler(m_webBrowser_ProgressChanged);
            m_webBrowser.Navigating += new WebBrowserNavigatingEventHandler(m_webBrowser_Navigating);
            m_webBrowser.DocumentCompleted += delegate(object sender, WebBrowserDocumentCompletedEventArgs e) { Check_CloseCommand(e.Url); };
            m_webBrowser.Navigated += new WebBrowserNavigatedEventHandler(m_webBrowser_Navigated);

            m_showInvitationForLaterCbox.Anchor = System.Windows.Forms.AnchorStyles.None;
            m_showInvitationForLaterCbox.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
            m_showInvitationForLaterCbox.Checked = false;
            m_showInvitationForLaterCbox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            m_showInvitationForLaterCbox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_showInvitationForLaterCbox.ForeColor = System.Drawing.Color.White;
            m_showInvitationForLaterCbox.Location = new System.Drawing.Point(6, 2);
            m_showInvitationForLaterCbox.Name = "m_chbx_DontShowAgain";
            m_showInvitationForLaterCbox.Pushed = false;
            m_showInvitationForLaterCbox.ShadowEnabled = ExpandedBoolean.True;
            m_showInvitationForLaterCbox.Size = new System.Drawing.Size(109, 17);
            m_showInvitationForLaterCbox.SkinPath = @"Shared\CheckBoxes\CheckBox_Orange";
            m_showInvitationForLaterCbox.TabIndex = 0;
            m_showInvitationForLaterCbox.Text = "Don\'t show again";
            m_showInvitationForLaterCbox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_showInvitationForLaterCbox.ThreeState = false;
            m_showInvitationForLaterCbox.CheckedChanged += delegate(object sender, EventArgs e) { m_dontShowAgain = m_showInvitationForLaterCbox.Checked; };
            
            
            m_showInvitationForLaterPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            m_showInvitationForLaterPanel.BackColor = System.Drawing.Color.FromArgb(115, 116, 115);
            m_showInvitationForLaterPanel.BottomBorderColor = System.Drawing.Color.Gainsboro;
            m_showInvitationForLaterPanel.Controls.Add(m_showInvitationForLaterCbox);
            m_showInvitationForLaterPanel.DefaultBorderColor = System.Drawing.Color.Gainsboro;
            m_showInvitationForLaterPanel.LeftBorderColor = System.Drawing.Color.Gainsboro;
            m_showInvitationForLaterPanel.Location = new System.Drawing.Point(2, 492);
            m_showInvitationForLaterPanel.Name = "m_checkbox_Container";
            m_showInvitationForLaterPanel.RightBorderColor = System.Drawing.Color.Gainsboro;
            m_showInvitationForLaterPanel.Size = new System.Drawing.Size(120, 22);
            m_showInvitationForLaterPanel.TabIndex = 1;
            m_showInvitationForLaterPanel.TopBorderColor = System.Drawing.Color.Gainsboro;
            m_showInvitationForLaterPanel.Visible = false;

            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(485, 548);
            this.Name = "Form_SmartEmailRecommendation";     
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recommend to a Friend";
            ContainerPanel.ResumeLayout(false);
            m_showInvitationForLaterPanel.ResumeLayout(false);
            m_showInvitationForLaterPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region "Data Members"
        private System.ComponentModel.IContainer components;
        #endregion

        private WebBrowser m_webBrowser;
        private Dranefen.GUI.CheckBox m_showInvitationForLaterCbox;
        private SimplePanel m_showInvitationForLaterPanel;
    }
}
