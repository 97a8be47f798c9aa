/*
 * Hosts an ad page in a WebBrowser and switches a docked PanelsHost between three panels: loading,
 * online (the browser) and offline (a clickable image). Start shows the loading panel and checks
 * the connection. If it is up, Start arms an OnIdleCommand whose Idle handler swaps in the offline
 * panel and points the browser at the ad URL. If the page completes first, OnBrowserComplete stops
 * that command and shows the online panel. Navigation away from the ad URL is cancelled in the
 * browser, handed to Services.OpenUrl and reported through LinkClicked. Through
 * ISupportInitialize, EndInit can start the control once the designer has set its properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Dranefen.General;
using Dranefen.General.Web;

namespace Dranefen.GUI
{
    public class Ad : UserControl, ISupportInitialize
    {
        #region Variables

        private string url = string.Empty;
        private Bitmap image;
        private bool autoStart;
        /// <summary>
        /// Rebuilt on every Start with a 5000 argument. It is stopped by Abort, by the next Start
        /// and by OnBrowserComplete, so its Idle handler only shows the offline image while nothing
        /// has stopped it.
        /// </summary>
        private OnIdleCommand removeOfflineCmd;
        /// <summary>
        /// Backs PreventCaching; when true, Start adds a random cache parameter to the URL.
        /// </summary>
        private bool cacheControl;
        private string offlineAdLink = string.Empty;

        #endregion

        #region Constructor

        public Ad()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        [DefaultValue(false)]
        public bool PreventCaching
        {
            get
            {
                return cacheControl;
            }
            set
            {
                cacheControl = value;
            }
        }

        [DefaultValue("")]
        public string Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        [DefaultValue((string)null)]
        public Bitmap OfflineImage
        {
            get
            {
                return this.image;
            }
            set
            {
                // The PictureBox is only reassigned when a different bitmap is set, keeping the
                // field and pictureBoxOffline.Image in step.
                if(image != value)
                {
                    this.image = value;
                    pictureBoxOffline.Image = value;
                }
            }
        }

        [DefaultValue("")]
        public string OfflineAdLink
        {
            get
            {
                return this.offlineAdLink;
            }
            set
            {
                this.offlineAdLink = value;
            }
        }

        [DefaultValue(false)]
        public bool AutoStart
        {
            get
            {
                return this.autoStart;
            }
            set
            {
                this.autoStart = value;
            }
        }

        #endregion

        #region Events

        public event EventHandler LinkClicked;

        #region RaiseEvent

        /// <summary>
        /// Passes the original sender through. When no handler is attached, nothing is raised.
        /// </summary>
        private void OnLinkClicked(object sender, EventArgs e)
        {
            if(LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
        }

        #endregion

        #endregion

        #region Methods

        #region ShowOfflineImage

        /// <summary>
        /// Can run from the idle command's handler, marshalled through InvokeManager. Any exception
        /// from switching panels is swallowed, so a failed switch leaves the current panel showing.
        /// </summary>
        private void ShowOfflineImage()
        {
            try
            {
                panelsHostAd.SelectedPanel = hostedPanelOffline;
            }
            catch { return; }
        }

        #endregion

        #region Browser Events

        /// <summary>
        /// Any address whose text contains url loads in place, including the cache-busted form. Any
        /// other address, such as a clicked link, is cancelled here, opened by Services.OpenUrl and
        /// reported through LinkClicked.
        /// </summary>
        private void OnBrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.OriginalString.Contains(url))
            {
                return;
            }
            else
            {
                e.Cancel = true;
                Services.OpenUrl(e.Url.OriginalString);
                OnLinkClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frames or sub-documents with other addresses are ignored. Only a completed address
        /// containing url counts as the ad having loaded.
        /// </summary>
        private void OnBrowserComplete(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // only assume the original link has completed
            if (e.Url.OriginalString.Contains(url))
            {
                if (removeOfflineCmd != null)
                {
                    removeOfflineCmd.Stop();
                }
                panelsHostAd.SelectedPanel = hostedPanelOnline;
            }
        }

        #endregion

        #region Offline Image Events

        private void OfflineImageClicked(object sender, EventArgs e)
        {
            Services.OpenUrl(offlineAdLink);
        }

        #endregion

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Each call restarts from the loading panel. It stops any command left from a previous
        /// run, so an older Idle cannot override the new attempt.
        /// </summary>
        public void Start()
        {
            panelsHostAd.SelectedPanel = hostedPanelLoading;

            if(removeOfflineCmd != null)
            {
                removeOfflineCmd.Stop();
            }

            // When no connection is available for url, the offline image is shown at once and no
            // command is created.
            if(Services.IsConnectionAvailable(url))
            {
                removeOfflineCmd = new OnIdleCommand(5000);
                removeOfflineCmd.Idle += delegate(object sender, EventArgs e)
                {
                    InvokeManager.Generic.InvokeMethod(this, delegate()
                    {
                        ShowOfflineImage();
                    });
                };
                // Touch is called before navigation begins, so the command is already armed when
                // loading starts.
                removeOfflineCmd.Touch();
                if(cacheControl)
                {
                    Random random = new Random();
                    browser.Url = new Uri(string.Format("{0}{2}cache={1}", url, random.Next(), (url.Contains("?") ? '&' : '?')));
                }
                else
                {
                    browser.Url = new Uri(url);
                }
            }
            else
            {
                ShowOfflineImage();
            }
        }

        /// <summary>
        /// Only stops the pending command; the visible panel and the browser are left as they are.
        /// </summary>
        public void Abort()
        {
            if(removeOfflineCmd != null)
            {
                removeOfflineCmd.Stop();
            }
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Runs after the designer has set Url, AutoStart and the other properties, so Start sees
        /// their final values. It is skipped in design mode.
        /// </summary>
        public void EndInit()
        {
            // only if AutoStart, start
            if(this.autoStart)
            {
                if(!this.DesignMode)
                {
                    this.Start();
                }
            }
        }

        #endregion

        #region Dispose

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

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Designer Code

        private void InitializeComponent()
        {
            this.panelsHostAd = new Dranefen.GUI.PanelsHost();
            this.hostedPanelLoading = new Dranefen.GUI.HostedPanel();
            this.simplePanel1 = new Dranefen.GUI.SimplePanel();
            this.loadingControl = new Dranefen.GUI.LoadingControl();
            this.hostedPanelOnline = new Dranefen.GUI.HostedPanel();
            this.browser = new System.Windows.Forms.WebBrowser();
            this.hostedPanelOffline = new Dranefen.GUI.HostedPanel();
            this.pictureBoxOffline = new System.Windows.Forms.PictureBox();
            this.panelsHostAd.SuspendLayout();
            this.hostedPanelLoading.SuspendLayout();
            this.simplePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingControl)).BeginInit();
            this.hostedPanelOnline.SuspendLayout();
            this.hostedPanelOffline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOffline)).BeginInit();
            this.SuspendLayout();
            // 
            // panelsHostAd
            // 
            this.panelsHostAd.Controls.Add(this.hostedPanelLoading);
            this.panelsHostAd.Controls.Add(this.hostedPanelOnline);
            this.panelsHostAd.Controls.Add(this.hostedPanelOffline);
            this.panelsHostAd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelsHostAd.Location = new System.Drawing.Point(0, 0);
            this.panelsHostAd.Name = "panelsHostAd";
            this.panelsHostAd.SelectedIndex = 0;
            this.panelsHostAd.SelectedPanel = this.hostedPanelLoading;
            this.panelsHostAd.Size = new System.Drawing.Size(100, 100);
            this.panelsHostAd.TabIndex = 5;
            // 
            // hostedPanelLoading
            // 
            this.hostedPanelLoading.Controls.Add(this.simplePanel1);
            this.hostedPanelLoading.Image = null;
            this.hostedPanelLoading.Location = new System.Drawing.Point(0, 0);
            this.hostedPanelLoading.Name = "hostedPanelLoading";
            this.hostedPanelLoading.Size = new System.Drawing.Size(100, 100);
            this.hostedPanelLoading.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanelLoading.Text = "hostedPanelLoading";
            // 
            // simplePanel1
            // 
            this.simplePanel1.BottomBorderColor = System.Drawing.Color.WhiteSmoke;
            this.simplePanel1.Controls.Add(this.loadingControl);
            this.simplePanel1.DefaultBorderColor = System.Drawing.Color.WhiteSmoke;
            this.simplePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simplePanel1.LeftBorderColor = System.Drawing.Color.WhiteSmoke;
            this.simplePanel1.Location = new System.Drawing.Point(0, 0);
            this.simplePanel1.Name = "simplePanel1";
            this.simplePanel1.RightBorderColor = System.Drawing.Color.WhiteSmoke;
            this.simplePanel1.Size = new System.Drawing.Size(100, 100);
            this.simplePanel1.TabIndex = 1;
            this.simplePanel1.TopBorderColor = System.Drawing.Color.WhiteSmoke;
            // 
            // loadingControl
            // 
            this.loadingControl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.loadingControl.Location = new System.Drawing.Point(42, 42);
            this.loadingControl.Name = "loadingControl";
            this.loadingControl.Size = new System.Drawing.Size(16, 16);
            this.loadingControl.TabIndex = 0;
            this.loadingControl.Text = "loadingControl1";
            // 
            // hostedPanelOnline
            // 
            this.hostedPanelOnline.Controls.Add(this.browser);
            this.hostedPanelOnline.Image = null;
            this.hostedPanelOnline.Location = new System.Drawing.Point(0, 0);
            this.hostedPanelOnline.Name = "hostedPanelOnline";
            this.hostedPanelOnline.Size = new System.Drawing.Size(100, 100);
            this.hostedPanelOnline.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanelOnline.Text = "hostedPanelOnline";
            // 
            // browser
            // 
            this.browser.AllowWebBrowserDrop = false;
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.IsWebBrowserContextMenuEnabled = false;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.browser.Name = "browser";
            this.browser.ScrollBarsEnabled = false;
            this.browser.Size = new System.Drawing.Size(100, 100);
            this.browser.TabIndex = 2;
            this.browser.Url = new System.Uri("", System.UriKind.Relative);
            this.browser.WebBrowserShortcutsEnabled = false;
            this.browser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.OnBrowserNavigating);
            this.browser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.OnBrowserComplete);
            // 
            // hostedPanelOffline
            // 
            this.hostedPanelOffline.Controls.Add(this.pictureBoxOffline);
            this.hostedPanelOffline.Image = null;
            this.hostedPanelOffline.Location = new System.Drawing.Point(0, 0);
            this.hostedPanelOffline.Name = "hostedPanelOffline";
            this.hostedPanelOffline.Size = new System.Drawing.Size(100, 100);
            this.hostedPanelOffline.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanelOffline.Text = "hostedPanelOffline";
            // 
            // pictureBoxOffline
            // 
            this.pictureBoxOffline.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxOffline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxOffline.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxOffline.Name = "pictureBoxOffline";
            this.pictureBoxOffline.Size = new System.Drawing.Size(100, 100);
            this.pictureBoxOffline.TabIndex = 0;
            this.pictureBoxOffline.TabStop = false;
            this.pictureBoxOffline.Click += new System.EventHandler(this.OfflineImageClicked);
            // 
            // Ad
            // 
            this.Controls.Add(this.panelsHostAd);
            this.Name = "Ad";
            this.Size = new System.Drawing.Size(100, 100);
            this.panelsHostAd.ResumeLayout(false);
            this.hostedPanelLoading.ResumeLayout(false);
            this.simplePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.loadingControl)).EndInit();
            this.hostedPanelOnline.ResumeLayout(false);
            this.hostedPanelOffline.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOffline)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private PanelsHost panelsHostAd;
        private HostedPanel hostedPanelLoading;
        private SimplePanel simplePanel1;
        private LoadingControl loadingControl;
        private HostedPanel hostedPanelOnline;
        private WebBrowser browser;
        private HostedPanel hostedPanelOffline;
        private System.Windows.Forms.PictureBox pictureBoxOffline;
    }
}
