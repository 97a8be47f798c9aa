/*
 * Shows a fixed-size skinned dialog holding a details panel, loaded from a file path, and a single
 * close button. The constructor builds the controls and then hands the path to the panel. Every
 * way out of the dialog (the button, Enter, Esc) ends in the same close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Dialog that shows the details of a photo.
/// </summary>
internal sealed class PhotoPreviewDialog : Dranefen.GUI.SkinnedForm
{
    #region Private members
    private IContainer components;
    private PhotoDetailsPanel detailsPanel;
    private Dranefen.GUI.Button closeButton;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="PhotoPreviewDialog"/> class.
    /// </summary>
    /// <param name="filePath">The photo to show.</param>
    public PhotoPreviewDialog (string filePath)
    {
        // Must run first: it creates detailsPanel, which is null until then, so LoadPhoto would
        // fail if the two lines were swapped.
        this.InitializeComponent ();
        this.detailsPanel.LoadPhoto (filePath);
    }

    private void closeButton_Click (object sender, EventArgs e)
    {
        this.Close ();
    }

    protected override void Dispose (bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose ();
        }
        base.Dispose (disposing);
    }

    private void InitializeComponent ()
    {
        this.closeButton = new Dranefen.GUI.Button ();
        this.detailsPanel = new PhotoDetailsPanel ();
        this.ContainerPanel.SuspendLayout ();
        this.SuspendLayout ();
        // 
        // ContainerPanel
        // 
        this.ContainerPanel.Controls.Add (this.closeButton);
        this.ContainerPanel.Controls.Add (this.detailsPanel);
        // Added first, the close button sits in front of the docked details panel, which fills
        // this same 390 by 279 area.
        this.ContainerPanel.Size = new Size (390, 279);
        // 
        // closeButton
        // 
        this.closeButton.Anchor = AnchorStyles.Bottom;
        this.closeButton.BaseColor = Color.FromArgb (20, 20, 20);
        // Gives the form a Cancel result when it is shown modally, on top of the Close call made
        // by the click handler.
        this.closeButton.DialogResult = DialogResult.Cancel;
        this.closeButton.Image = null;
        // Centred horizontally in the 390-wide container: (390 - 80) / 2 = 155, and 255 + 22 = 277
        // keeps the button inside the 279 height.
        this.closeButton.Location = new Point (155, 255);
        this.closeButton.Name = StringTable.GetString (-1715507673);
        this.closeButton.Size = new Size (80, 22);
        this.closeButton.SkinPath = StringTable.GetString (-1715476279);
        this.closeButton.TabIndex = 0;
        this.closeButton.Text = StringTable.GetString (-1715482146);
        this.closeButton.TextAlign = ContentAlignment.MiddleCenter;
        this.closeButton.Click += new EventHandler (this.closeButton_Click);
        // 
        // detailsPanel
        // 
        this.detailsPanel.Dock = DockStyle.Fill;
        this.detailsPanel.Font = new Font (StringTable.GetString (-1715474570), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.detailsPanel.Location = new Point (0, 0);
        this.detailsPanel.MinimumSize = new Size (200, 245);
        this.detailsPanel.Name = StringTable.GetString (-1715507672);
        this.detailsPanel.Size = new Size (390, 279);
        this.detailsPanel.TabIndex = 1;
        // 
        // PhotoPreviewDialog
        // 
        this.AcceptButton = this.closeButton;
        this.CancelButton = this.closeButton;
        this.CanSize = false;
        this.ClientSize = new Size (400, 311);
        this.Name = StringTable.GetString (-1715507710);
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = StringTable.GetString (-1715507462);
        this.ContainerPanel.ResumeLayout (false);
        this.ContainerPanel.PerformLayout ();
        this.ResumeLayout (false);
    }
}
