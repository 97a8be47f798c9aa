/*
 * Holds a dialog for choosing a selection shape (ellipse, fixed square or fixed rectangle) and the
 * sizes for the two fixed shapes. The radio-button handlers record the chosen shape in
 * selectionType and enable only the size panel that applies to it. The numeric boxes' ValueChanged
 * handlers copy each edit into firstSize or secondSize. Callers seed the dialog through the Set
 * methods and read the results back through the Get methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SelectionDialog : Dranefen.GUI.SkinnedForm
{
    /// <summary>
    /// Size for the fixed square, kept in step with nupWidth and nupHeight, whose range is 1 to
    /// 1000.
    /// </summary>
    private System.Drawing.Size firstSize = new System.Drawing.Size(1, 1);

    /// <summary>
    /// Size for the fixed rectangle, kept in step with nupWidth2 and nupHeight2, whose range is 1
    /// to 5000.
    /// </summary>
    private System.Drawing.Size secondSize = new System.Drawing.Size(100, 100);

    private Dranefen.GUI.AdvancedPictureBox.SelectionTypes selectionType;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label lblHeight;

    private System.Windows.Forms.Label lblWidth;

    private Dranefen.GUI.RadioButton radSquare;

    private Dranefen.GUI.RadioButton radRectangle;

    private Dranefen.GUI.RadioButton radCircle;

    private System.Windows.Forms.Panel selSquare;

    private System.Windows.Forms.NumericUpDown nupHeight;

    private System.Windows.Forms.NumericUpDown nupWidth;

    private System.Windows.Forms.Panel selRect;

    private System.Windows.Forms.Label lblWidth2;

    private System.Windows.Forms.NumericUpDown nupHeight2;

    private System.Windows.Forms.Label lblHeight2;

    private System.Windows.Forms.NumericUpDown nupWidth2;

    private Dranefen.GUI.Button btnOK;

    private Dranefen.GUI.Button btnCancel;

    public SelectionDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Circle takes no fixed size, so both size panels are disabled.
    /// </summary>
    private void OnCircleCheckedChanged(object sender, EventArgs e)
    {
        selectionType = Dranefen.GUI.AdvancedPictureBox.SelectionTypes.Ellipse;
        selSquare.Enabled = false;
        selRect.Enabled = false;
    }

    private void OnSquareCheckedChanged(object sender, EventArgs e)
    {
        selectionType = Dranefen.GUI.AdvancedPictureBox.SelectionTypes.FixedSquare;
        selSquare.Enabled = true;
        selRect.Enabled = false;
    }

    private void OnRectangleCheckedChanged(object sender, EventArgs e)
    {
        selectionType = Dranefen.GUI.AdvancedPictureBox.SelectionTypes.FixedRectangle;
        selSquare.Enabled = false;
        selRect.Enabled = true;
    }

    /// <summary>
    /// Size is a struct, so assigning Width on the field changes the stored value in place.
    /// </summary>
    private void OnWidthChanged(object sender, EventArgs e)
    {
        this.firstSize.Width = (int)this.nupWidth.Value;
    }

    private void OnHeightChanged(object sender, EventArgs e)
    {
        this.firstSize.Height = (int)this.nupHeight.Value;
    }

    private void OnWidth2Changed(object sender, EventArgs e)
    {
        this.secondSize.Width = (int)this.nupWidth2.Value;
    }

    private void OnHeight2Changed(object sender, EventArgs e)
    {
        this.secondSize.Height = (int)this.nupHeight2.Value;
    }

    /// <summary>
    /// Disposes designer-tracked components only during an explicit dispose, never from the
    /// finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    
    public Dranefen.GUI.AdvancedPictureBox.SelectionTypes GetSelectionType()
    {
        return this.selectionType;
    }
    
    /// <summary>
    /// The type is stored first, so a value outside the three cases is still kept while the radio
    /// buttons stay as they were.
    /// </summary>
    public void SetSelectionType(Dranefen.GUI.AdvancedPictureBox.SelectionTypes type)
    {
        this.selectionType = type;
        Dranefen.GUI.AdvancedPictureBox.SelectionTypes current = type;
        switch (current)
        {
            case Dranefen.GUI.AdvancedPictureBox.SelectionTypes.Ellipse:
                {
                    this.radCircle.Checked = true;
                    break;
                }
            case Dranefen.GUI.AdvancedPictureBox.SelectionTypes.FixedSquare:
                {
                    this.radSquare.Checked = true;
                    break;
                }
            case Dranefen.GUI.AdvancedPictureBox.SelectionTypes.FixedRectangle:
                {
                    this.radRectangle.Checked = true;
                    break;
                }
        }
    }

    /// <summary>
    /// Size is a value type, so callers get a copy and cannot change the dialog's state through it.
    /// </summary>
    public System.Drawing.Size GetFirstSize()
    {
        return this.firstSize;
    }
    
    /// <summary>
    /// The field is assigned before the controls, and NumericUpDown.Value throws
    /// ArgumentOutOfRangeException outside 1 to 1000. For example, a width of 0 leaves the field
    /// updated but the boxes unchanged. A valid value raises ValueChanged, which writes the same
    /// number back.
    /// </summary>
    public void SetFirstSize(System.Drawing.Size size)
    {
        this.firstSize = size;
        this.nupWidth.Value = (decimal)this.firstSize.Width;
        this.nupHeight.Value = (decimal)this.firstSize.Height;
    }
    
    public System.Drawing.Size GetSecondSize()
    {
        return this.secondSize;
    }
    
    /// <summary>
    /// Same order as SetFirstSize, but the boxes accept 1 to 5000.
    /// </summary>
    public void SetSecondSize(System.Drawing.Size size)
    {
        this.secondSize = size;
        this.nupWidth2.Value = (decimal)this.secondSize.Width;
        this.nupHeight2.Value = (decimal)this.secondSize.Height;
    }
    
    void InitializeComponent()
    {
        this.radCircle = new Dranefen.GUI.RadioButton();
        this.radSquare = new Dranefen.GUI.RadioButton();
        this.radRectangle = new Dranefen.GUI.RadioButton();
        this.lblWidth = new System.Windows.Forms.Label();
        this.lblHeight = new System.Windows.Forms.Label();
        this.nupWidth = new System.Windows.Forms.NumericUpDown();
        this.nupHeight = new System.Windows.Forms.NumericUpDown();
        this.selSquare = new System.Windows.Forms.Panel();
        this.selRect = new System.Windows.Forms.Panel();
        this.lblWidth2 = new System.Windows.Forms.Label();
        this.nupHeight2 = new System.Windows.Forms.NumericUpDown();
        this.lblHeight2 = new System.Windows.Forms.Label();
        this.nupWidth2 = new System.Windows.Forms.NumericUpDown();
        this.btnCancel = new Dranefen.GUI.Button();
        this.btnOK = new Dranefen.GUI.Button();
        this.ContainerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nupWidth)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nupHeight)).BeginInit();
        this.selSquare.SuspendLayout();
        this.selRect.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nupHeight2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nupWidth2)).BeginInit();
        this.SuspendLayout();
        //
        // ContainerPanel
        //
        this.ContainerPanel.Controls.Add(this.btnCancel);
        this.ContainerPanel.Controls.Add(this.btnOK);
        this.ContainerPanel.Controls.Add(this.selRect);
        this.ContainerPanel.Controls.Add(this.selSquare);
        this.ContainerPanel.Controls.Add(this.radSquare);
        this.ContainerPanel.Controls.Add(this.radRectangle);
        this.ContainerPanel.Controls.Add(this.radCircle);
        this.ContainerPanel.Size = new System.Drawing.Size(319, 112);
        //
        // radCircle
        //
        ((Dranefen.GUI.BaseControl)(this.radCircle)).BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.radCircle.Checked = true;
        this.radCircle.Location = new System.Drawing.Point(7, 7);
        this.radCircle.Name = "radCircle";
        ((Dranefen.GUI.BaseControl)(this.radCircle)).Pushed = false;
        this.radCircle.Size = new System.Drawing.Size(58, 16);
        ((Dranefen.GUI.BaseControl)(this.radCircle)).SkinPath = "WidgetLib (2007-2010.NET)\\SkinLibrary\\DarkSide";
        this.radCircle.TabIndex = 0;
        this.radCircle.Text = "Circle";
        ((Dranefen.GUI.BaseControl)(this.radCircle)).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.radCircle.CheckedChanged += new Dranefen.GUI.RadioButton.CheckedChangedHandler(this.OnCircleCheckedChanged);
        //
        // radSquare
        //
        ((Dranefen.GUI.BaseControl)(this.radSquare)).BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.radSquare.Checked = false;
        this.radSquare.Location = new System.Drawing.Point(7, 29);
        this.radSquare.Name = "radSquare";
        ((Dranefen.GUI.BaseControl)(this.radSquare)).Pushed = false;
        this.radSquare.Size = new System.Drawing.Size(119, 16);
        ((Dranefen.GUI.BaseControl)(this.radSquare)).SkinPath = "WidgetLib (2007-2010.NET)\\SkinLibrary\\DarkSide";
        this.radSquare.TabIndex = 1;
        this.radSquare.Text = "Fixed Size Square";
        ((Dranefen.GUI.BaseControl)(this.radSquare)).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.radSquare.CheckedChanged += new Dranefen.GUI.RadioButton.CheckedChangedHandler(this.OnSquareCheckedChanged);
        //
        // radRectangle
        //
        ((Dranefen.GUI.BaseControl)(this.radRectangle)).BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.radRectangle.Checked = false;
        this.radRectangle.Location = new System.Drawing.Point(7, 51);
        this.radRectangle.Name = "radRectangle";
        ((Dranefen.GUI.BaseControl)(this.radRectangle)).Pushed = false;
        this.radRectangle.Size = new System.Drawing.Size(77, 16);
        ((Dranefen.GUI.BaseControl)(this.radRectangle)).SkinPath = "WidgetLib (2007-2010.NET)\\SkinLibrary\\DarkSide";
        this.radRectangle.TabIndex = 2;
        this.radRectangle.Text = "Rectangle";
        ((Dranefen.GUI.BaseControl)(this.radRectangle)).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.radRectangle.CheckedChanged += new Dranefen.GUI.RadioButton.CheckedChangedHandler(this.OnRectangleCheckedChanged);
        //
        // lblWidth
        //
        this.lblWidth.AutoSize = true;
        this.lblWidth.Location = new System.Drawing.Point(2, 3);
        this.lblWidth.Name = "lblWidth";
        this.lblWidth.Size = new System.Drawing.Size(39, 13);
        this.lblWidth.TabIndex = 2;
        this.lblWidth.Text = "Width:";
        //
        // label2
        //
        this.lblHeight.AutoSize = true;
        this.lblHeight.Location = new System.Drawing.Point(91, 3);
        this.lblHeight.Name = "label2";
        this.lblHeight.Size = new System.Drawing.Size(42, 13);
        this.lblHeight.TabIndex = 2;
        this.lblHeight.Text = "Height:";
        //
        // nupWidth
        //
        this.nupWidth.Location = new System.Drawing.Point(41, 1);
        this.nupWidth.Maximum = new decimal(new int[] {
                                        1000,
                                        0,
                                        0,
                                        0});
        this.nupWidth.Minimum = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupWidth.Name = "nupWidth";
        this.nupWidth.Size = new System.Drawing.Size(47, 20);
        this.nupWidth.TabIndex = 0;
        this.nupWidth.Value = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupWidth.ValueChanged += new System.EventHandler(this.OnWidthChanged);
        //
        // nupHeight
        //
        this.nupHeight.Location = new System.Drawing.Point(133, 1);
        this.nupHeight.Maximum = new decimal(new int[] {
                                        1000,
                                        0,
                                        0,
                                        0});
        this.nupHeight.Minimum = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupHeight.Name = "nupHeight";
        this.nupHeight.Size = new System.Drawing.Size(47, 20);
        this.nupHeight.TabIndex = 1;
        this.nupHeight.Value = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupHeight.ValueChanged += new System.EventHandler(this.OnHeightChanged);
        //
        // selSquare
        //
        this.selSquare.Controls.Add(this.lblWidth);
        this.selSquare.Controls.Add(this.nupHeight);
        this.selSquare.Controls.Add(this.lblHeight);
        this.selSquare.Controls.Add(this.nupWidth);
        this.selSquare.Location = new System.Drawing.Point(131, 28);
        this.selSquare.Name = "selSquare";
        this.selSquare.Size = new System.Drawing.Size(182, 23);
        this.selSquare.TabIndex = 4;
        //
        // selRect
        //
        this.selRect.Controls.Add(this.lblWidth2);
        this.selRect.Controls.Add(this.nupHeight2);
        this.selRect.Controls.Add(this.lblHeight2);
        this.selRect.Controls.Add(this.nupWidth2);
        this.selRect.Location = new System.Drawing.Point(131, 51);
        this.selRect.Name = "selRect";
        this.selRect.Size = new System.Drawing.Size(182, 23);
        this.selRect.TabIndex = 4;
        //
        // lblWidth2
        //
        this.lblWidth2.AutoSize = true;
        this.lblWidth2.Location = new System.Drawing.Point(2, 3);
        this.lblWidth2.Name = "lblWidth2";
        this.lblWidth2.Size = new System.Drawing.Size(39, 13);
        this.lblWidth2.TabIndex = 2;
        this.lblWidth2.Text = "Width:";
        //
        // nupHeight2
        //
        this.nupHeight2.Location = new System.Drawing.Point(133, 1);
        this.nupHeight2.Maximum = new decimal(new int[] {
                                        5000,
                                        0,
                                        0,
                                        0});
        this.nupHeight2.Minimum = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupHeight2.Name = "nupHeight2";
        this.nupHeight2.Size = new System.Drawing.Size(47, 20);
        this.nupHeight2.TabIndex = 1;
        this.nupHeight2.Value = new decimal(new int[] {
                                        1000,
                                        0,
                                        0,
                                        0});
        this.nupHeight2.ValueChanged += new System.EventHandler(this.OnHeight2Changed);
        //
        // label2
        //
        this.lblHeight2.AutoSize = true;
        this.lblHeight2.Location = new System.Drawing.Point(91, 3);
        this.lblHeight2.Name = "label2";
        this.lblHeight2.Size = new System.Drawing.Size(42, 13);
        this.lblHeight2.TabIndex = 2;
        this.lblHeight2.Text = "Height:";
        //
        // nupWidth2
        //
        this.nupWidth2.Location = new System.Drawing.Point(41, 1);
        this.nupWidth2.Maximum = new decimal(new int[] {
                                        5000,
                                        0,
                                        0,
                                        0});
        this.nupWidth2.Minimum = new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0});
        this.nupWidth2.Name = "nupWidth2";
        this.nupWidth2.Size = new System.Drawing.Size(47, 20);
        this.nupWidth2.TabIndex = 0;
        this.nupWidth2.Value = new decimal(new int[] {
                                        1000,
                                        0,
                                        0,
                                        0});
        this.nupWidth2.ValueChanged += new System.EventHandler(this.OnWidth2Changed);
        //
        // btnOK
        //
        this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        ((Dranefen.GUI.BaseControl)(this.btnCancel)).BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Image = (System.Drawing.Image)ImageResources.GetImage08();
        this.btnCancel.Location = new System.Drawing.Point(151, 83);
        this.btnCancel.Name = "btnOK";
        this.btnCancel.Size = new System.Drawing.Size(80, 24);
        ((Dranefen.GUI.BaseControl)(this.btnCancel)).SkinPath = "WidgetLib (2007-2010.NET)\\SkinLibrary\\SystemSkin";
        this.btnCancel.TabIndex = 4;
        this.btnCancel.Text = "Cancel";
        ((Dranefen.GUI.BaseControl)(this.btnCancel)).TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        // btnCancel
        //
        this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        ((Dranefen.GUI.BaseControl)(this.btnOK)).BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOK.Image = (System.Drawing.Image)ImageResources.GetImage02();
        this.btnOK.Location = new System.Drawing.Point(234, 83);
        this.btnOK.Name = "btnCancel";
        this.btnOK.Size = new System.Drawing.Size(80, 24);
        ((Dranefen.GUI.BaseControl)(this.btnOK)).SkinPath = "WidgetLib (2007-2010.NET)\\SkinLibrary\\SystemSkin";
        this.btnOK.TabIndex = 3;
        this.btnOK.Text = "OK";
        ((Dranefen.GUI.BaseControl)(this.btnOK)).TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        // IconPicker
        //
        this.CanSize = false;
        this.ClientSize = new System.Drawing.Size(329, 144);
        this.MaximumSize = new System.Drawing.Size(1290, 1001);
        this.Name = "IconPicker";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Icon Picker";
        this.ContainerPanel.ResumeLayout(false);
        this.ContainerPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nupWidth)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nupHeight)).EndInit();
        this.selSquare.ResumeLayout(false);
        this.selSquare.PerformLayout();
        this.selRect.ResumeLayout(false);
        this.selRect.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nupHeight2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nupWidth2)).EndInit();
        this.ResumeLayout(false);

    }
}
