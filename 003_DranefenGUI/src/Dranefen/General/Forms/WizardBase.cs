/*
 * Provides a wizard dialog built on SkinnedForm, with one HostedPanel per step in PanelsHost.
 * Next/Finish and Previous move SelectedIndex. UpdateWizardDisplay then sets the header from the
 * selected panel's Text, labels the forward button and enables or disables Previous. Enabling
 * flags kept in fields are combined with NavigationEnabled, so turning navigation back on restores
 * only the buttons that derived code has not disabled. SetEnabled marshals button changes to the
 * form's thread, so these properties can be set from other threads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.General.Forms
{
    public class WizardBase : SkinnedForm
    {
        #region Variables

        /// <summary>
        /// Set only when Finish is pressed on the last panel.
        /// </summary>
        private bool finished = false;
        /// <summary>
        /// Backs NavigationEnabled and is read in UpdateWizardDisplay.
        /// </summary>
        private bool prevFlag = true;
        private bool nextFlag = true;
        /// <summary>
        /// The requested state of Previous, kept apart from the button so NavigationEnabled can
        /// restore it.
        /// </summary>
        private bool prevFlag2 = true;
        private bool finishedFlag = true;

        #endregion

        public WizardBase() : base()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Example: with NextEnabled false, setting this to true still leaves Next disabled,
        /// because the button gets value &amp;&amp; nextFlag.
        /// </summary>
        [Browsable(false)]
        public bool NavigationEnabled
        {
            get
            {
                return prevFlag;
            }
            set
            {
                prevFlag = value;

                SetEnabled(buttonNextFinish, value && nextFlag);
                SetEnabled(buttonPrevious, value && prevFlag2);
            }
        }

        [Browsable(false)]
        public bool CloseEnabled
        {
            get
            {
                return finishedFlag;
            }
            set
            {
                finishedFlag = value;

                SetEnabled(buttonClose, value);
            }
        }

        /// <summary>
        /// The getter reports the button's current state. This can differ from the stored request,
        /// for example on the first page, where UpdateWizardDisplay disables Previous.
        /// </summary>
        [Browsable(false)]
        public bool PreviousEnabled
        {
            get
            {
                return buttonPrevious.Enabled;
            }
            set
            {
                prevFlag2 = value;
                SetEnabled(buttonPrevious, value);
            }
        }

        [Browsable(false)]
        public bool NextEnabled
        {
            get
            {
                return buttonNextFinish.Enabled;
            }
            set
            {
                nextFlag = value;
                SetEnabled(buttonNextFinish, value);
            }
        }

        public bool Finished
        {
            get
            {
                return finished;
            }
        }

        #endregion

        #region Virtual Methods

        protected virtual void OnPreviousClicked()
        {
            PanelsHost.SelectedIndex--;
            UpdateWizardDisplay();
        }

        /// <summary>
        /// With the two default panels (Count 2), pressing the button on index 0 moves to index 1.
        /// On index 1 it sets Finished and DialogResult.OK, then closes. The display is refreshed
        /// in both cases.
        /// </summary>
        protected virtual void OnNextFinishClicked()
        {
            if (PanelsHost.SelectedIndex == PanelsHost.Controls.Count - 1) // finish
            {
                finished = true;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else // next
            {
                PanelsHost.SelectedIndex++;
            }
            UpdateWizardDisplay();
        }

        #endregion

        #region Event Handlers

        private void ButtonClicked(object sender, EventArgs e)
        {
            OnNextFinishClicked();
        }

        #endregion

        #region Methods

        /// <summary>
        /// On index 0, Previous is always disabled. On other pages it is enabled only when
        /// NavigationEnabled and PreviousEnabled are both set; otherwise its state is left
        /// unchanged.
        /// </summary>
        private void UpdateWizardDisplay()
        {
            headerTitle.Text = PanelsHost.SelectedPanel.Text;
            if(PanelsHost.SelectedIndex < PanelsHost.Controls.Count - 1)
            {
                buttonNextFinish.Text = "Next";
            }
            else
            {
                buttonNextFinish.Text = "Finish";
            }

            if(PanelsHost.SelectedIndex == 0)
            {
                buttonPrevious.Enabled = false;
            }
            else
            {
                if(NavigationEnabled && prevFlag2)
                {
                    buttonPrevious.Enabled = true;
                }
            }
        }

        public delegate void SetEnabledCallBack(Control control, bool enabled);
        /// <summary>
        /// When called off the UI thread, it re-invokes itself through the form's Invoke, so
        /// Enabled is always set on the thread that owns the control.
        /// </summary>
        protected void SetEnabled(Control control, bool enabled)
        {
            if(control.InvokeRequired)
            {
                SetEnabledCallBack d = new SetEnabledCallBack(this.SetEnabled);
                this.Invoke(d, new object[] { control, enabled });
            }
            else
            {
                control.Enabled = enabled;
            }
        }

        protected void DisablePrevious()
        {
            SetEnabled(buttonPrevious, false);
        }

        protected void DisableNextFinish()
        {
            SetEnabled(buttonNextFinish, false);
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Resets to the first page after base loading and refreshes the header and buttons to
        /// match.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            PanelsHost.SelectedPanel = defaultPanel1;
            UpdateWizardDisplay();
        }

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

        #endregion

        #region Designer Code

        private void InitializeComponent()
        {
            this.pictureboxStep = new System.Windows.Forms.PictureBox();
            this.PanelsHost = new Dranefen.GUI.PanelsHost();
            this.defaultPanel1 = new Dranefen.GUI.HostedPanel();
            this.defaultPanel2 = new Dranefen.GUI.HostedPanel();
            this.headerTitle = new Dranefen.GUI.Header();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonClose = new Dranefen.GUI.Button();
            this.labelDashes = new System.Windows.Forms.Label();
            this.buttonPrevious = new Dranefen.GUI.Button();
            this.buttonNextFinish = new Dranefen.GUI.Button();
            this.panelBorderEast = new System.Windows.Forms.Panel();
            this.ContainerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxStep)).BeginInit();
            this.PanelsHost.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.PanelsHost);
            this.ContainerPanel.Controls.Add(this.headerTitle);
            this.ContainerPanel.Controls.Add(this.panelBorderEast);
            this.ContainerPanel.Controls.Add(this.pictureboxStep);
            this.ContainerPanel.Controls.Add(this.panelButtons);
            this.ContainerPanel.Size = new System.Drawing.Size( 613, 395 );
            // 
            // pictureboxStep
            // 
            this.pictureboxStep.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureboxStep.ImageLocation = "";
            this.pictureboxStep.Location = new System.Drawing.Point(0, 0);
            this.pictureboxStep.Name = "pictureboxStep";
            this.pictureboxStep.Size = new System.Drawing.Size(172, 363);
            this.pictureboxStep.TabIndex = 0;
            this.pictureboxStep.TabStop = false;
            // 
            // PanelsHost
            // 
            this.PanelsHost.Controls.Add(this.defaultPanel1);
            this.PanelsHost.Controls.Add(this.defaultPanel2);
            this.PanelsHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelsHost.Location = new System.Drawing.Point(182, 38);
            this.PanelsHost.Name = "PanelsHost";
            this.PanelsHost.SelectedIndex = 0;
            this.PanelsHost.SelectedPanel = this.defaultPanel1;
            this.PanelsHost.Size = new System.Drawing.Size(431, 325);
            this.PanelsHost.TabIndex = 1;
            this.PanelsHost.SelectedPanelChanged += delegate(object sender, PanelsHost.HostedPanelEventArgs e)
            {
                UpdateWizardDisplay();
            };
            // 
            // defaultPanel1
            // 
            this.defaultPanel1.Image = null;
            this.defaultPanel1.Location = new System.Drawing.Point(0, 0);
            this.defaultPanel1.Name = "defaultPanel1";
            this.defaultPanel1.Size = new System.Drawing.Size(431, 325);
            this.defaultPanel1.TabFontColor = System.Drawing.Color.Empty;
            // 
            // defaultPanel2
            // 
            this.defaultPanel2.Image = null;
            this.defaultPanel2.Location = new System.Drawing.Point(0, 0);
            this.defaultPanel2.Name = "defaultPanel2";
            this.defaultPanel2.Size = new System.Drawing.Size(431, 325);
            this.defaultPanel2.TabFontColor = System.Drawing.Color.Empty;
            // 
            // headerTitle
            // 
            this.headerTitle.BaseColor = System.Drawing.Color.FromArgb((( int )(((byte)(20)))), (( int )(((byte)(20)))), (( int )(((byte)(20)))));
            this.headerTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerTitle.Location = new System.Drawing.Point(182, 0);
            this.headerTitle.Name = "headerTitle";
            this.headerTitle.Pushed = false;
            this.headerTitle.Size = new System.Drawing.Size(431, 38);
            this.headerTitle.SkinPath = "General.Header";
            this.headerTitle.Style = "General";
            this.headerTitle.TabIndex = 0;
            this.headerTitle.Text = "headerTitle";
            this.headerTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Controls.Add(this.labelDashes);
            this.panelButtons.Controls.Add(this.buttonPrevious);
            this.panelButtons.Controls.Add(this.buttonNextFinish);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 363);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(613, 32);
            this.panelButtons.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.BaseColor = System.Drawing.Color.FromArgb((( int )(((byte)(20)))), (( int )(((byte)(20)))), (( int )(((byte)(20)))));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Image = null;
            this.buttonClose.Location = new System.Drawing.Point(6, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.SkinPath = "General.Button";
            this.buttonClose.Size = new System.Drawing.Size(70, 22);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonClose.Text = "buttonClose";
            // 
            // labelDashes
            // 
            this.labelDashes.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDashes.Location = new System.Drawing.Point(83, 5);
            this.labelDashes.Name = "labelDashes";
            this.labelDashes.Size = new System.Drawing.Size(378, 23);
            this.labelDashes.TabIndex = 1;
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrevious.BaseColor = System.Drawing.Color.FromArgb((( int )(((byte)(20)))), (( int )(((byte)(20)))), (( int )(((byte)(20)))));
            this.buttonPrevious.Image = null;
            this.buttonPrevious.Location = new System.Drawing.Point(466, 6);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.SkinPath = "General.Button";
            this.buttonPrevious.Size = new System.Drawing.Size(70, 22);
            this.buttonPrevious.TabIndex = 1;
            this.buttonPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonPrevious.Text = "Previous";
            this.buttonPrevious.Click += delegate(object sender, EventArgs e)
            {
                OnPreviousClicked();
            };
            // 
            // buttonNextFinish
            // 
            this.buttonNextFinish.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNextFinish.BaseColor = System.Drawing.Color.FromArgb((( int )(((byte)(20)))), (( int )(((byte)(20)))), (( int )(((byte)(20)))));
            this.buttonNextFinish.Image = null;
            this.buttonNextFinish.Location = new System.Drawing.Point(539, 6);
            this.buttonNextFinish.Name = "buttonNextFinish";
            this.buttonNextFinish.SkinPath = "General.Button";
            this.buttonNextFinish.Size = new System.Drawing.Size(70, 22);
            this.buttonNextFinish.TabIndex = 0;
            this.buttonNextFinish.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonNextFinish.Text = "Next";
            this.buttonNextFinish.Click += new System.EventHandler(ButtonClicked);
            // 
            // panelBorderEast
            // 
            this.panelBorderEast.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelBorderEast.Location = new System.Drawing.Point(172, 0);
            this.panelBorderEast.Name = "panelBorderEast";
            this.panelBorderEast.Size = new System.Drawing.Size(10, 363);
            this.panelBorderEast.TabIndex = 2;
            // 
            // WizardBase
            // 
            this.CancelButton = this.buttonClose;
            this.CanClose = false;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(623, 427);
            this.Name = "WizardBase";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WizardBase";
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxStep)).EndInit();
            this.PanelsHost.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        protected GUI.PanelsHost PanelsHost;
        protected GUI.HostedPanel defaultPanel1;
        protected GUI.HostedPanel defaultPanel2;
        protected System.Windows.Forms.PictureBox pictureboxStep;
        /// <summary>
        /// buttonClose carries DialogResult.Cancel and is the form's CancelButton, so pressing it
        /// or Escape closes the dialog with Cancel while Finished stays false.
        /// </summary>
        private GUI.Button buttonClose;
        private GUI.Button buttonNextFinish;
        private GUI.Button buttonPrevious;
        private Dranefen.GUI.Header headerTitle;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Label labelDashes;
        private System.Windows.Forms.Panel panelBorderEast;
    }
}
