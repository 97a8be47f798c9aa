using System.Windows.Forms;

public sealed partial class FileProcessingForm
{
    /// <summary>
    /// Creates and lays out the status form: the current image's name and number, the extra
    /// message of the running step, the progress bar and the cancel button.
    /// </summary>
    private void InitializeComponent()
    {
        this.gui_progressbar = new Dranefen.GUI.ProgressBar();
        this.currentImage = new System.Windows.Forms.Label();
        this.cancelButton = new Dranefen.GUI.Button();
        this.currentImageNumber = new System.Windows.Forms.Label();
        this.extraMessage = new System.Windows.Forms.Label();
        this.imageCountLabel = new System.Windows.Forms.Label();
        this.ofLabel = new System.Windows.Forms.Label();
        this.statusLabel = new System.Windows.Forms.Label();
        this.ContainerPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ContainerPanel
        // 
        this.ContainerPanel.Controls.Add(this.statusLabel);
        this.ContainerPanel.Controls.Add(this.currentImageNumber);
        this.ContainerPanel.Controls.Add(this.ofLabel);
        this.ContainerPanel.Controls.Add(this.imageCountLabel);
        this.ContainerPanel.Controls.Add(this.currentImage);
        this.ContainerPanel.Controls.Add(this.extraMessage);
        this.ContainerPanel.Controls.Add(this.gui_progressbar);
        this.ContainerPanel.Controls.Add(this.cancelButton);
        this.ContainerPanel.Size = new System.Drawing.Size(370, 118);
        // 
        // statusLabel
        // 
        this.statusLabel.AutoSize = true;
        this.statusLabel.Location = new System.Drawing.Point(8, 8);
        this.statusLabel.Name = "statusLabel";
        this.statusLabel.Size = new System.Drawing.Size(40, 13);
        this.statusLabel.TabIndex = 0;
        this.statusLabel.Text = "Image";
        // 
        // currentImageNumber
        // 
        this.currentImageNumber.AutoSize = true;
        this.currentImageNumber.Location = new System.Drawing.Point(50, 8);
        this.currentImageNumber.Name = "currentImageNumber";
        this.currentImageNumber.Size = new System.Drawing.Size(13, 13);
        this.currentImageNumber.TabIndex = 1;
        this.currentImageNumber.Text = "0";
        // 
        // ofLabel
        // 
        this.ofLabel.AutoSize = true;
        this.ofLabel.Location = new System.Drawing.Point(80, 8);
        this.ofLabel.Name = "ofLabel";
        this.ofLabel.Size = new System.Drawing.Size(16, 13);
        this.ofLabel.TabIndex = 2;
        this.ofLabel.Text = "of";
        // 
        // imageCountLabel
        // 
        this.imageCountLabel.AutoSize = true;
        this.imageCountLabel.Location = new System.Drawing.Point(100, 8);
        this.imageCountLabel.Name = "imageCountLabel";
        this.imageCountLabel.Size = new System.Drawing.Size(13, 13);
        this.imageCountLabel.TabIndex = 3;
        this.imageCountLabel.Text = "0";
        // 
        // currentImage
        // 
        this.currentImage.AutoEllipsis = true;
        this.currentImage.Location = new System.Drawing.Point(8, 28);
        this.currentImage.Name = "currentImage";
        this.currentImage.Size = new System.Drawing.Size(354, 16);
        this.currentImage.TabIndex = 4;
        // 
        // extraMessage
        // 
        this.extraMessage.AutoEllipsis = true;
        this.extraMessage.ForeColor = System.Drawing.Color.DimGray;
        this.extraMessage.Location = new System.Drawing.Point(8, 46);
        this.extraMessage.Name = "extraMessage";
        this.extraMessage.Size = new System.Drawing.Size(354, 16);
        this.extraMessage.TabIndex = 5;
        // 
        // gui_progressbar
        // 
        this.gui_progressbar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
        this.gui_progressbar.Location = new System.Drawing.Point(8, 66);
        this.gui_progressbar.Name = "gui_progressbar";
        this.gui_progressbar.Size = new System.Drawing.Size(354, 18);
        this.gui_progressbar.TabIndex = 6;
        this.gui_progressbar.Value = 0;
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.cancelButton.Location = new System.Drawing.Point(292, 90);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(70, 24);
        this.cancelButton.SkinPath = "Common/Button";
        this.cancelButton.TabIndex = 7;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClicked);
        // 
        // FileProcessingForm
        // 
        this.CancelButton = this.cancelButton;
        this.CanSize = false;
        this.ClientSize = new System.Drawing.Size(380, 150);
        this.Name = "FileProcessingForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ContainerPanel.ResumeLayout(false);
        this.ContainerPanel.PerformLayout();
        this.ResumeLayout(false);
    }
}
