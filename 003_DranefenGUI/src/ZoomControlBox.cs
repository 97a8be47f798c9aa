/*
 * Ties a slider and zoom-in, zoom-out and fit buttons to a ZoomableControl, showing zoom as a
 * whole percentage (Zoom 1.5 is slider value 150). Buttons change Zoom directly and then copy it
 * back to the slider, while dragging the slider writes value/100 into Zoom. The
 * updateFromTrackBarValueChanged flag is raised around code-driven slider changes so the slider's
 * ValueChanged handler does not feed them back into Zoom. ZoomableControl must be assigned before
 * any button is clicked.
 */
namespace Dranefen.GUI
{
    using Dranefen.GUI;
    using Dranefen.GUI.Components;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ZoomControlBox : UserControl
    {
        private IContainer components;
        private Dranefen.GUI.Components.ToolTip toolTip;
        /// <summary>
        /// While true, the slider's ValueChanged handler skips writing into Zoom; it is raised only
        /// for the span of a code-driven slider update.
        /// </summary>
        private bool updateFromTrackBarValueChanged;
        private IconButton zoomInButton;
        private IconButton zoomOutButton;
        private HorizontalTrackBar zoomTrackBar;
        /// <summary>
        /// Chooses the bounds source in UpdateMaximumMinimum: the attached control's
        /// MinimumZoom/MaximumZoom, or the custom values.
        /// </summary>
        private bool limitZoomAsControl = true;
        public ZoomableControl m_ZoomableControl;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Flips on each reset click; because it starts true, the first click fits all and later
        /// clicks alternate with the actual-size fit.
        /// </summary>
        private bool zoomResetChange = true;
        private float customMinimumValue = 1f;
        private float customMaximumValue = 4f;
        private System.Windows.Forms.Panel panel3;
        private IconButton iconButton1;

        public ZoomControlBox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            zoomOutButton = new IconButton();
            zoomTrackBar = new HorizontalTrackBar();
            zoomInButton = new IconButton();
            panel3 = new System.Windows.Forms.Panel();
            iconButton1 = new IconButton();
            toolTip = new Dranefen.GUI.Components.ToolTip();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(zoomOutButton);
            panel1.Controls.Add(zoomTrackBar);
            panel1.Controls.Add(zoomInButton);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(188, 30);
            panel1.TabIndex = 2;
            toolTip.SetToolTip(this.panel1, string.Empty);
            // 
            // zoomOutButton
            // 
            zoomOutButton.BaseColor = System.Drawing.Color.Empty;
            zoomOutButton.Image = IconLibrary.ZoomOut();
            zoomOutButton.Location = new System.Drawing.Point(0, 3);
            zoomOutButton.Name = "zoomOutButton";
            zoomOutButton.Size = new System.Drawing.Size(24, 24);
            zoomOutButton.SkinPath = null;
            zoomOutButton.TabIndex = 1;
            zoomOutButton.Text = "iconButton1";
            zoomOutButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            toolTip.SetToolTip(this.zoomOutButton, "Zoom out");
            zoomOutButton.Click += delegate (object sender, EventArgs e)
            {
                updateFromTrackBarValueChanged = true;
                ZoomableControl.Zoom -= m_ZoomableControl.ZoomSteps;
                zoomTrackBar.Value = (int)(ZoomableControl.Zoom * 100f);
                updateFromTrackBarValueChanged = false;
            };
            // 
            // zoomTrackBar
            // 
            zoomTrackBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            zoomTrackBar.BaseColor = System.Drawing.Color.Empty;
            zoomTrackBar.CustomValues = null;
            zoomTrackBar.ImageList = null;
            zoomTrackBar.LineRulerThickness = 1;
            zoomTrackBar.Location = new System.Drawing.Point(24, 2);
            zoomTrackBar.Maximum = 400;
            zoomTrackBar.Minimum = 25;
            zoomTrackBar.Name = "zoomTrackBar";
            zoomTrackBar.Pushed = false;
            zoomTrackBar.RulersColor = System.Drawing.Color.FromArgb(51, 51, 51);
            zoomTrackBar.RulersType = TrackBarBase.RulerTypes.None;
            zoomTrackBar.Size = new System.Drawing.Size(137, 26);
            zoomTrackBar.TabIndex = 0;
            zoomTrackBar.Text = "Zoom : {1}%";
            zoomTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip.SetToolTip(this.zoomTrackBar, "Zoom : 100%");
            zoomTrackBar.Value = 25;
            zoomTrackBar.ValuesFormat = "Zoom : {1}%";
            zoomTrackBar.ValueChanged += delegate (object sender, EventArgs e)
            {
                if (!updateFromTrackBarValueChanged)
                {
                    ZoomableControl.Zoom = this.zoomTrackBar.Value / 100f;
                }
            };
            // 
            // zoomInButton
            // 
            zoomInButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            zoomInButton.BaseColor = System.Drawing.Color.Empty;
            zoomInButton.Image = IconLibrary.ZoomIn();
            zoomInButton.Location = new System.Drawing.Point(161, 3);
            zoomInButton.Name = "zoomInButton";
            zoomInButton.Size = new System.Drawing.Size(24, 24);
            zoomInButton.SkinPath = null;
            zoomInButton.TabIndex = 1;
            zoomInButton.Text = "iconButton1";
            zoomInButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            toolTip.SetToolTip(this.zoomInButton, "Zoom in");
            zoomInButton.Click += new EventHandler(zoomInButton_Click);
            // 
            // panel3
            // 
            panel3.Controls.Add(iconButton1);
            panel3.Dock = System.Windows.Forms.DockStyle.Right;
            panel3.Location = new System.Drawing.Point(188, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(24, 30);
            panel3.TabIndex = 3;
            toolTip.SetToolTip(this.panel3, string.Empty);
            // 
            // iconButton1
            // 
            iconButton1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            iconButton1.BaseColor = System.Drawing.Color.Empty;
            iconButton1.Image = IconLibrary.ZoomReset();
            iconButton1.Location = new System.Drawing.Point(0, 3);
            iconButton1.Name = "iconButton1";
            iconButton1.Size = new System.Drawing.Size(24, 24);
            iconButton1.SkinPath = null;
            iconButton1.TabIndex = 1;
            iconButton1.Text = "iconButton1";
            iconButton1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            toolTip.SetToolTip(this.iconButton1, string.Empty);
            iconButton1.Click += new EventHandler(zoomReset_Click);
            // 
            // ZoomControlBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(panel1);
            this.Controls.Add(panel3);
            this.Name = "ZoomControlBox";
            this.Size = new System.Drawing.Size(212, 30);
            toolTip.SetToolTip(this, string.Empty);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps the slider in step with zoom changes made elsewhere, such as the mouse wheel on a
        /// ZoomPictureBox; the (int) cast truncates, so 0.333 shows as 33.
        /// </summary>
        private void ZoomableControl_ZoomChanged(object sender, EventArgs e)
        {
            zoomTrackBar.Value = (int)(ZoomableControl.Zoom * 100f);
        }

        [DefaultValue(true)]
        public bool LimitZoomAsControl
        {
            get
            {
                return limitZoomAsControl;
            }
            set
            {
                limitZoomAsControl = value;
                UpdateMaximumMinimum();
            }
        }

        [DefaultValue((string)null)]
        public ZoomableControl ZoomableControl
        {
            get
            {
                return m_ZoomableControl;
            }
            // Null is ignored and leaves the current control attached; the old control's
            // ZoomChanged is unhooked first so only one control drives the slider.
            set
            {
                if (value != null)
                {
                    if (m_ZoomableControl != null)
                    {
                        this.ZoomableControl.ZoomChanged -= new EventHandler(this.ZoomableControl_ZoomChanged);
                    }
                    m_ZoomableControl = value;
                    m_ZoomableControl.ZoomChanged += new EventHandler(this.ZoomableControl_ZoomChanged);
                    UpdateMaximumMinimum();
                }
            }
        }

        [DefaultValue((float)1f)]
        public float CustomMinimumValue
        {
            get
            {
                return customMinimumValue;
            }
            set
            {
                customMinimumValue = value;
                UpdateMaximumMinimum();
            }
        }

        [DefaultValue((float)4f)]
        public float CustomMaximumValue
        {
            get
            {
                return customMaximumValue;
            }
            set
            {
                customMaximumValue = value;
                UpdateMaximumMinimum();
            }
        }

        [DefaultValue(true)]
        public bool ShowFitControl
        {
            get
            {
                return this.panel3.Visible;
            }
            set
            {
                this.panel3.Visible = value;
            }
        }

        /// <summary>
        /// Turns zoom factors into slider percentages, e.g. 0.25..4 gives Minimum 25 and Maximum
        /// 400; the guard flag keeps value changes made while the bounds move out of Zoom.
        /// </summary>
        private void UpdateMaximumMinimum()
        {
            updateFromTrackBarValueChanged = true;
            if (limitZoomAsControl && (m_ZoomableControl != null))
            {
                zoomTrackBar.Maximum = (int)(m_ZoomableControl.MaximumZoom * 100f);
                zoomTrackBar.Minimum = (int)(m_ZoomableControl.MinimumZoom * 100f);
            }
            else
            {
                zoomTrackBar.Maximum = (int)(CustomMaximumValue * 100f);
                zoomTrackBar.Minimum = (int)(CustomMinimumValue * 100f);
            }
            updateFromTrackBarValueChanged = false;
        }

        /// <summary>
        /// Reads Zoom back instead of adding locally, so the slider shows whatever value the
        /// control kept after applying its own limits.
        /// </summary>
        private void zoomInButton_Click(object sender, EventArgs e)
        {
            updateFromTrackBarValueChanged = true;
            ZoomableControl.Zoom += m_ZoomableControl.ZoomSteps;
            zoomTrackBar.Value = (int)(ZoomableControl.Zoom * 100f);
            updateFromTrackBarValueChanged = false;
        }

        /// <summary>
        /// The tooltip and icon set here name the next click's action, not the one just taken.
        /// </summary>
        private void zoomReset_Click(object sender, EventArgs e)
        {
            updateFromTrackBarValueChanged = true;
            if (!zoomResetChange)
            {
                toolTip.SetToolTip(iconButton1, "Zoom Fit");
                iconButton1.Image = IconLibrary.ZoomReset();
                ZoomableControl.Fit(AdvancedPictureBox.FitTypes.Actual);
            }
            else
            {
                toolTip.SetToolTip(iconButton1, "Zoom Actual");
                iconButton1.Image = IconLibrary.ZoomFit();
                ZoomableControl.Fit(AdvancedPictureBox.FitTypes.All);
            }
            zoomResetChange = !zoomResetChange;
            zoomTrackBar.Value = (int)(ZoomableControl.Zoom * 100f);
            updateFromTrackBarValueChanged = false;
        }

        /// <summary>
        /// Moves the slider to the minimum zoom, e.g. 0.25 gives 25; the guard flag stays down, so
        /// the ValueChanged handler may pass the value on to Zoom.
        /// </summary>
        public void Reset()
        {
            zoomTrackBar.Value = (int)(ZoomableControl.MinimumZoom * 100f);
        }
    }
}
