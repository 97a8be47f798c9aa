/*
 * Combines the skinned check box with a picture box inside a panel whose back color shows through
 * a one-pixel margin as the image border (148x128 picture at 1,1 in a 150x130 panel). Selected is
 * simply the check box's Checked value, and clicking the picture toggles it; every change is
 * relayed from the check box's CheckedChanged as SelectionChanged. Enter, leave and mouse events
 * switch the panel color among the normal, hover and active border colors.
 */
using Dranefen.Thumbnails;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Dranefen.GUI
{
    /// <summary>
    /// Provides a CheckBox and a PictureBox for easy image selection.
    /// </summary>
    public sealed class CheckedPictureBox : UserControl
    {

        private System.ComponentModel.IContainer components;
        private CheckBox checkBox1;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Creates a new instance of the CheckedPictureBox class.
        /// </summary>
        public CheckedPictureBox()
        {
            InitializeComponent();

            // The designer code paints the panel LightGray, so this reapplies the field's value,
            // which has already been initialized when the constructor body runs.
            this.panel1.BackColor = mImageBorderColor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkBox1 = new CheckBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 130);
            this.panel1.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox1.Location = new System.Drawing.Point(1, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(148, 128);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.MouseLeaveControl);
            this.pictureBox1.Click += new System.EventHandler(DoClick);
            this.pictureBox1.MouseEnter += new System.EventHandler(MouseEnterControl);
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); 
            this.checkBox1.Checked = false;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkBox1.Location = new System.Drawing.Point(6, 131);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Pushed = false;
            this.checkBox1.Size = new System.Drawing.Size(141, 17);
            this.checkBox1.SkinPath = @"CheckBox\Default.xml";
            this.checkBox1.TabIndex = 1;
            this.checkBox1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBox1.ThreeState = false;
            this.checkBox1.MouseLeave += new System.EventHandler(this.MouseLeaveControl);
            this.checkBox1.PreviewKeyDown += new PreviewKeyDownEventHandler(delegate(object sender, PreviewKeyDownEventArgs e)
            {
                if (this.Parent != null)
                {
                    Control control;
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            control = this.Parent.GetNextControl(this, false);
                            if (control != null)
                                control.Focus();
                            break;
                        case Keys.Right:
                            control = this.Parent.GetNextControl(this, true);
                            if (control != null)
                                control.Focus();
                            break;
                        default: return;
                    }
                }
            }
            );
            this.checkBox1.CheckedChanged += new CheckBox.CheckedChangedHandler(delegate(Object sender, EventArgs e){ OnSelectionChanged(this, EventArgs.Empty); });
            this.checkBox1.MouseEnter += new System.EventHandler(this.MouseEnterControl);
            // 
            // CheckedPictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.panel1);
            this.Name = "CheckedPictureBox";
            this.MouseLeave += new System.EventHandler(this.MouseLeaveControl);
            this.Leave += new System.EventHandler(LeaveControl);
            this.Enter += new System.EventHandler(delegate(Object sender, EventArgs e)
            {
                this.panel1.BackColor = this.ActiveImageBorderColor;
                this.checkBox1.Focus();
            });

            this.MouseEnter += new EventHandler(MouseEnterControl);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently selected.
        /// </summary>
        public bool Selected
        {
            get { return this.checkBox1.Checked; }
            set { this.checkBox1.Checked = value; }
        }

        /// <summary>
        /// The image that the CheckedPictureBox displays on its PictureBox.
        /// </summary>
        public Image Image
        {
            get { return this.pictureBox1.Image; }
            // The thumbnail is built once from the picture box's current size and WrapMode, so the
            // getter returns the resized copy, and later changes to either setting only affect
            // images assigned afterward.
            set { this.pictureBox1.Image = ThumbnailCreator.FromImage(value, new ThumbnailAttributes(this.pictureBox1.Size, mWrapMode)); OnImageChanged(this, EventArgs.Empty);  }
        }

        Color mImageBorderColor = Color.LightGray;
        /// <summary>
        /// The color of the image's border.
        /// </summary>
        public Color ImageBorderColor
        {
            get { return this.mImageBorderColor; }
            set
            {
                this.mImageBorderColor = value;
                // While selected, the border is not repainted here; the new color shows on the
                // next Leave or MouseLeave.
                if (!Selected)
                    this.panel1.BackColor = ImageBorderColor;
            }
        }
        Color mHoverBorderColor = SystemColors.Highlight;
        /// <summary>
        /// The hover color for the image's border.
        /// </summary>
        public Color HoverImageBorderColor
        {
            get { return this.mHoverBorderColor; }
            // Only stored; it is read on the next MouseEnter of the control, panel's picture or
            // check box.
            set { this.mHoverBorderColor = value; }
        }
        Color mActiveBorderColor = Color.Black;
        /// <summary>
        /// The color of the image's border when the CheckBox is selected.
        /// </summary>
        public Color ActiveImageBorderColor
        {
            get { return this.mActiveBorderColor; }
            // Only stored; it is read by the Enter handler and by MouseLeaveControl when the check
            // box has focus.
            set { this.mActiveBorderColor = value; }
        }
        ThumbnailFitTypes mWrapMode = ThumbnailFitTypes.FitProportional;
        /// <summary>
        /// How the Image class will scale the displayed image.
        /// </summary>
        public ThumbnailFitTypes WrapMode
        {
            get { return this.mWrapMode; }
            set
            {
                if (this.mWrapMode != value)
                {
                    this.mWrapMode = value;
                }
            }
        }

        /// <summary>
        /// The image's name (displayed by the CheckBox).
        /// </summary>
        public string ImageName
        {
            get { return this.checkBox1.Text; }
            set { this.checkBox1.Text = value; }
        }

        void LeaveControl(object sender, EventArgs e)
        {
            this.panel1.BackColor = ImageBorderColor;
        }

        void MouseEnterControl(object sender, EventArgs e)
        {
            this.panel1.BackColor = HoverImageBorderColor;
        }

        void MouseLeaveControl(object sender, EventArgs e)
        {
            // Enter moves focus to the check box, so a focused control gets the active color back
            // when the mouse leaves instead of the normal one.
            if (this.checkBox1.Focused)
                this.panel1.BackColor = ActiveImageBorderColor;
            else
                this.panel1.BackColor = ImageBorderColor;
        }

        void DoClick(object sender, EventArgs e)
        {
            // Setting Checked raises the check box's CheckedChanged and thus SelectionChanged;
            // Focus then raises Enter, which paints the active border.
            this.checkBox1.Checked = !this.checkBox1.Checked;
            this.Focus();
        }

        /// <summary>
        /// Occurs when the selection state changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        void OnSelectionChanged(object sender, EventArgs e)
        {
            // The sender argument is ignored; subscribers always receive this control as sender.
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Occurs when the image changes.
        /// </summary>
        public event EventHandler ImageChanged;
        void OnImageChanged(object sender, EventArgs e)
        {
            if (ImageChanged != null)
                ImageChanged(this, e);
        }
    }
}
