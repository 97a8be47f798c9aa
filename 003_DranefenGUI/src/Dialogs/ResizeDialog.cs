/*
 * Shows a dialog where the user enters a new image width and height, either as percentages of the
 * original size or in pixels, and returns the result through NewSize and OriginalSizeChanged. Each
 * numeric box's ValueChanged handler turns its value into pixels in sizeChanged. While proportions
 * are kept, a handler also updates the other box. The providingSizeValue flag is shared state: it
 * is set whenever code writes to the controls, so the events this raises are ignored. The two unit
 * combo boxes always mirror each other and switch both boxes between units. Cancel resets the
 * result to the original size, and re-checking the proportions box does the same.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resources;

namespace Dranefen.GUI.Dialogs
{
    /// <summary>
    /// Provides a dialog screen for requesting new image size.
    /// </summary>
    public sealed class ResizeDialog : SkinnedForm
    {
        IContainer components;

        Button btnCancel;
        Label lblWidth;
        Label lblHeight;
        NumericUpDown ntxHeight;
        NumericUpDown ntxWidth;
        CheckBox chbKeepProportions;
        Button btnOK;
        ComboBox cbxUnits;
        ComboBox cbxUnits2;
        System.Windows.Forms.PictureBox picProportions;
        Size initialSize = Size.Empty;
        /// <summary>
        /// Requested size, always in pixels whatever unit the boxes show.
        /// </summary>
        Size sizeChanged = Size.Empty;
        /// <summary>
        /// Largest pixel size allowed; maximumScaledSize2 is the same limit expressed in percent.
        /// </summary>
        Size maximumScaledSize;
        Size maximumScaledSize2;
        /// <summary>
        /// True while code itself writes to the numeric or combo controls, so their change handlers
        /// return at once instead of feeding the value back.
        /// </summary>
        bool providingSizeValue = false;
        //is related to the numeric units combobox selected index
        bool relatesToPercents = true;
        /// <summary>
        /// Width divided by height, used in pixel mode to derive one side from the other, e.g.
        /// 800x600 gives 1.333.
        /// </summary>
        float proportions = 1f;

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="originalSize">Original size of the bitmap. Controls proportions recalculation.</param>
        /// <param name="showFixedSize">Defines whether or not to present required size values or precentage values.</param>
        public ResizeDialog( Size originalSize, bool showFixedSize )
        {
            InitializeComponent();
            initialSize = originalSize;
            sizeChanged = originalSize;
            providingSizeValue = true;
            proportions = (float)initialSize.Width / (float)initialSize.Height;

            // The scale factor is the largest that keeps both sides within five times the original
            // and within 10000 pixels. For 800x600 the factor is 5, giving 4000x3000 or 500%x500%.
            // For 4000x1000 the factor is 2.5, giving 10000x2500 or 250%x250%.
            float vw = Math.Min( initialSize.Width * 5, 10000 );
            float vh = Math.Min( initialSize.Height * 5, 10000 );
            float cp = Math.Min( vw / initialSize.Width, vh / initialSize.Height );
            maximumScaledSize = new Size( (int)( initialSize.Width * cp ), (int)( initialSize.Height * cp ) );
            maximumScaledSize2 = new Size( maximumScaledSize.Width * 100 / initialSize.Width, maximumScaledSize.Height * 100 / initialSize.Height );

            ntxWidth.Maximum = maximumScaledSize2.Width;
            ntxHeight.Maximum = maximumScaledSize2.Height;
            // Set while the flag is on, so the combo handler ignores these assignments and percent
            // mode, matching index 0, stays in effect.
            cbxUnits.SelectedIndex = 0;
            cbxUnits2.SelectedIndex = 0;
            providingSizeValue = false;

            // Runs after the flag is cleared, so choosing index 1 fires the combo handler, which
            // switches to pixel limits and values. Index 0 raises no change because it is already
            // selected.
            cbxUnits.SelectedIndex = showFixedSize ? 1 : 0;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.lblWidth = new Label();
            this.lblHeight = new Label();
            this.ntxHeight = new NumericUpDown();
            this.ntxWidth = new NumericUpDown();
            this.chbKeepProportions = new CheckBox();
            this.btnOK = new Button();
            this.cbxUnits = new ComboBox();
            this.cbxUnits2 = new ComboBox();
            this.picProportions = new System.Windows.Forms.PictureBox();
            this.ContainerPanel.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.ntxHeight ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.ntxWidth ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.picProportions ) ).BeginInit();
            this.SuspendLayout();
            // 
            // ContainerPanel (ResizeDialog)
            // 
            this.ContainerPanel.Controls.Add( this.picProportions );
            this.ContainerPanel.Controls.Add( this.cbxUnits2 );
            this.ContainerPanel.Controls.Add( this.cbxUnits );
            this.ContainerPanel.Controls.Add( this.btnCancel );
            this.ContainerPanel.Controls.Add( this.btnOK );
            this.ContainerPanel.Controls.Add( this.lblWidth );
            this.ContainerPanel.Controls.Add( this.lblHeight );
            this.ContainerPanel.Controls.Add( this.ntxHeight );
            this.ContainerPanel.Controls.Add( this.ntxWidth );
            this.ContainerPanel.Controls.Add( this.chbKeepProportions );
            this.ContainerPanel.Size = new System.Drawing.Size( 254, 113 );
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ) );
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = Icons.Cancel();
            this.btnCancel.Location = new System.Drawing.Point( 107, 86 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 70, 24 );
            this.btnCancel.SkinPath = "General/Dialogs/ResizeDialog";
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "छoancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.Click += delegate
            {
                sizeChanged = initialSize;
            };
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point( 8, 37 );
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size( 42, 13 );
            this.lblWidth.TabIndex = 25;
            this.lblWidth.Text = "Height:";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point( 8, 15 );
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size( 39, 13 );
            this.lblHeight.TabIndex = 26;
            this.lblHeight.Text = "Width:";
            // 
            // ntxHeight
            // 
            this.ntxHeight.Location = new System.Drawing.Point( 50, 35 );
            this.ntxHeight.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
            this.ntxHeight.Name = "ntxHeight";
            this.ntxHeight.Size = new System.Drawing.Size( 79, 20 );
            this.ntxHeight.TabIndex = 2;
            this.ntxHeight.Value = new decimal( new int[] { 100, 0, 0, 0 } );
            this.ntxHeight.ValueChanged += new EventHandler( ntxHeight_ValueChanged );
            this.ntxHeight.Scroll += delegate( object sender, ScrollEventArgs e )
            {
                ntxHeight.Value = e.NewValue;
            };
            // 
            // ntxWidth
            // 
            this.ntxWidth.Location = new System.Drawing.Point( 50, 11 );
            this.ntxWidth.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
            this.ntxWidth.Name = "ntxWidth";
            this.ntxWidth.Size = new System.Drawing.Size( 79, 20 );
            this.ntxWidth.TabIndex = 0;
            this.ntxWidth.ThousandsSeparator = true;
            this.ntxWidth.Value = new decimal( new int[] { 100, 0, 0, 0 } );
            this.ntxWidth.ValueChanged += new EventHandler( ntxWidth_ValueChanged );
            this.ntxWidth.Scroll += delegate( object sender, ScrollEventArgs e )
            {
                ntxWidth.Value = e.NewValue;
            };
            // 
            // chbKeepProportions
            // 
            this.chbKeepProportions.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ) );
            this.chbKeepProportions.Checked = true;
            this.chbKeepProportions.CheckState = CheckState.Checked;
            this.chbKeepProportions.Location = new System.Drawing.Point( 50, 62 );
            this.chbKeepProportions.Name = "chbKeepProportions";
            this.chbKeepProportions.Pushed = false;
            this.chbKeepProportions.Size = new System.Drawing.Size( 125, 17 );
            this.chbKeepProportions.SkinPath = "General/Dialogs/ResizeDialog";
            this.chbKeepProportions.TabIndex = 4;
            this.chbKeepProportions.Text = "Preserve proportions";
            this.chbKeepProportions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chbKeepProportions.ThreeState = false;
            this.chbKeepProportions.CheckedChanged += delegate
            {
                if( chbKeepProportions.Checked )
                {
                    providingSizeValue = true;
                    sizeChanged = initialSize;
                    if( relatesToPercents )
                    {
                        ntxWidth.Value = 100;
                        ntxHeight.Value = 100;
                    }
                    else
                    {
                        ntxWidth.Value = initialSize.Width;
                        ntxHeight.Value = initialSize.Height;
                    }
                    picProportions.Visible = true;
                    providingSizeValue = false;
                    sizeHasChanged();
                }
                else
                {
                    picProportions.Visible = false;
                }
            };
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            this.btnOK.BaseColor = System.Drawing.Color.FromArgb( ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ), ( (int)( ( (Byte)( 20 ) ) ) ) );
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Image = Icons.Accept();
            this.btnOK.Location = new System.Drawing.Point( 180, 86 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 70, 24 );
            this.btnOK.SkinPath = "General/Dialogs/ResizeDialog";
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxUnits
            // 
            this.cbxUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUnits.FormattingEnabled = true;
            this.cbxUnits.Items.AddRange( new object[] { "Precentage", "Pixels" } );
            this.cbxUnits.Location = new System.Drawing.Point( 135, 11 );
            this.cbxUnits.MaxDropDownItems = 2;
            this.cbxUnits.Name = "cbxUnits";
            this.cbxUnits.Size = new System.Drawing.Size( 91, 21 );
            this.cbxUnits.TabIndex = 1;
            this.cbxUnits.SelectedIndexChanged += cbxUnits_SelectedIndexChanged;
            // 
            // cbxUnits2
            // 
            this.cbxUnits2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUnits2.FormattingEnabled = true;
            this.cbxUnits2.Items.AddRange( new object[] { "Precentage", "Pixels" } );
            this.cbxUnits2.Location = new System.Drawing.Point( 135, 35 );
            this.cbxUnits2.MaxDropDownItems = 2;
            this.cbxUnits2.Name = "cbxUnits2";
            this.cbxUnits2.Size = new System.Drawing.Size( 91, 21 );
            this.cbxUnits2.TabIndex = 3;
            this.cbxUnits2.SelectedIndexChanged += cbxUnits_SelectedIndexChanged;
            // 
            // picProportions
            // 
            this.picProportions.BackgroundImage = Icons.Proportions();
            this.picProportions.BackgroundImageLayout = ImageLayout.None;
            this.picProportions.Location = new System.Drawing.Point( 228, 15 );
            this.picProportions.Name = "picProportions";
            this.picProportions.Size = new System.Drawing.Size( 19, 43 );
            this.picProportions.TabIndex = 32;
            this.picProportions.TabStop = false;
            // 
            // ResizeDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size( 264, 145 );
            this.MaximumSize = new System.Drawing.Size( 1290, 1001 );
            this.Name = "ResizeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Resize";
            this.ContainerPanel.ResumeLayout( false );
            this.ContainerPanel.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.ntxHeight ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.ntxWidth ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.picProportions ) ).EndInit();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Converts the width box to a pixel width. While proportions are kept, percent mode copies
        /// the same percentage to height, and pixel mode derives the height from the ratio.
        /// </summary>
        void ntxWidth_ValueChanged( object sender, EventArgs e )
        {
            if( providingSizeValue == false )
            {
                // Set before writing ntxHeight.Value so that write does not re-enter
                // ntxHeight_ValueChanged and round the width again.
                providingSizeValue = true;
                //transfer percentages to custom size
                if( relatesToPercents )
                {
                    // E.g. an original width of 800 at 150% gives 1200.
                    sizeChanged.Width = (int)Math.Round( initialSize.Width * ( (float)ntxWidth.Value / 100f ) );
                }
                else
                {
                    sizeChanged.Width = (int)ntxWidth.Value;
                }
                //this section is for: 1) changing the second numeric control value; 2) if units same, then also the sizeChanged.Height
                if( chbKeepProportions.Checked )
                {
                    if( relatesToPercents )
                    {
                        ntxHeight.Value = ntxWidth.Value;
                        sizeChanged.Height = (int)Math.Round( initialSize.Height * ( (float)ntxWidth.Value / 100f ) );
                    }
                    else
                    {
                        // Height is truncated and kept at least 1, the boxes' minimum; with
                        // 800x600 a width of 400 gives 300.
                        sizeChanged.Height = Math.Max( 1, (int)( sizeChanged.Width / proportions ) );
                        ntxHeight.Value = sizeChanged.Height;
                    }
                }
                providingSizeValue = false;
                // Called after the flag is cleared and both sides are final, so the comparison
                // sees the finished size.
                sizeHasChanged();
            }
        }

        /// <summary>
        /// Mirror of the width handler, driven by the height box.
        /// </summary>
        void ntxHeight_ValueChanged( object sender, EventArgs e )
        {
            if( providingSizeValue == false )
            {
                providingSizeValue = true;
                if( relatesToPercents )
                {
                    sizeChanged.Height = (int)Math.Round( initialSize.Height * ( (float)ntxHeight.Value / 100f ) );
                }
                else
                {
                    sizeChanged.Height = (int)ntxHeight.Value;
                }
                if( chbKeepProportions.Checked )
                {
                    if( relatesToPercents )
                    {
                        ntxWidth.Value = ntxHeight.Value;
                        sizeChanged.Width = (int)Math.Round( initialSize.Width * ( (float)ntxHeight.Value / 100f ) );
                    }
                    else
                    {
                        // With 800x600 a height of 300 gives (int)(300 * 1.333) = 400.
                        sizeChanged.Width = Math.Max( 1, (int)( sizeChanged.Height * proportions ) );
                        ntxWidth.Value = sizeChanged.Width;
                    }
                }
                providingSizeValue = false;
                sizeHasChanged();
            }
        }
        /// <summary>
        /// Indicates whether the returned size value is equal to the size provided.
        /// </summary>
        void sizeHasChanged()
        {
            // True as soon as either side differs from the original size.
            wasResized = sizeChanged.Width == initialSize.Width && sizeChanged.Height == initialSize.Height ?
                false : true;
        }

        /// <summary>
        /// Handles units value change.
        /// </summary>
        void cbxUnits_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Keeps both unit boxes on the same index, then reloads the limits and values of both
            // numeric boxes from sizeChanged in the new unit.
            if( providingSizeValue == false )
            {
                providingSizeValue = true;
                ComboBox cb = sender as ComboBox;
                // The flag is already set, so the mirrored combo's own change event returns at
                // once.
                if( cb == cbxUnits )
                {
                    cbxUnits2.SelectedIndex = cbxUnits.SelectedIndex;
                }
                else
                {
                    cbxUnits.SelectedIndex = cbxUnits2.SelectedIndex;
                }
                relatesToPercents = cb.SelectedIndex == 0 ? true : false;
                // The maximum is set before the value. Any ValueChanged that clamping raises is
                // ignored because the flag is set, so sizeChanged keeps its pixels.
                if( relatesToPercents )
                {
                    ntxWidth.Maximum = maximumScaledSize2.Width;
                    ntxHeight.Maximum = maximumScaledSize2.Height;
                    // Converts pixels back to percent, e.g. 1200 of an original 800 shows 150.
                    ntxWidth.Value = (int)Math.Round( (float)sizeChanged.Width / initialSize.Width * 100f );
                    ntxHeight.Value = (int)Math.Round( (float)sizeChanged.Height / initialSize.Height * 100f );
                }
                else
                {
                    ntxWidth.Maximum = maximumScaledSize.Width;
                    ntxHeight.Maximum = maximumScaledSize.Height;
                    ntxWidth.Value = sizeChanged.Width;
                    ntxHeight.Value = sizeChanged.Height;
                }
                providingSizeValue = false;
            }
        }

        /// <summary>
        /// Gets requested image size value.
        /// </summary>
        public Size NewSize
        {
            // Pixel size; after Cancel this equals the original size.
            get { return sizeChanged; }
        }
        /// <summary>
        /// Updated only by sizeHasChanged, so it stays false until a box or the proportions
        /// checkbox changes the size.
        /// </summary>
        bool wasResized = false;

        /// <summary>
        /// Indicates whether the returned size value is equal to the size provided.
        /// </summary>
        public bool OriginalSizeChanged
        {
            get { return wasResized; }
        }
    }
}
