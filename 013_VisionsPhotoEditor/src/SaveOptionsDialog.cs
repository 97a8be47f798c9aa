using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.General.Imaging;

using Button = Dranefen.GUI.Button;
using CheckBox = Dranefen.GUI.CheckBox;
using Label = System.Windows.Forms.Label;

/// <summary>
/// Asks the settings of the "convert" quick command (ImageSaveTarget): the output format, the
/// folder the converted images go to (empty: beside their sources) and whether existing files of
/// the same name are overwritten.
/// </summary>
internal sealed class SaveOptionsDialog : SkinnedForm
{
	private Label formatLabel;
	private ComboBox formatBox;
	private Label folderLabel;
	private TextBox folderBox;
	private Button browseButton;
	private CheckBox keepNamesBox;
	private Button okButton;
	private Button cancelButton;

	public SaveOptionsDialog()
	{
		InitializeComponent();
		formatBox.Items.AddRange(Extensions.GetSupportedImageFilesTitles());
		formatBox.SelectedIndex = 0;
	}

	/// <summary>Whether the converted images keep their names, overwriting files of that name.</summary>
	public bool KeepFileNames
	{
		get { return keepNamesBox.Checked; }
	}

	/// <summary>The folder the converted images are written to; empty for their sources' folders.</summary>
	public string TempDirectory
	{
		get { return folderBox.Text.Trim(); }
		set { folderBox.Text = value; }
	}

	/// <summary>The output format.</summary>
	public ImageFormat SelectedFormat
	{
		get { return Extensions.SupportedImageFormats[(string)formatBox.SelectedItem]; }
	}

	private void OnBrowseClicked(object sender, EventArgs e)
	{
		using (FolderBrowserDialog dialog = new FolderBrowserDialog())
		{
			dialog.SelectedPath = TempDirectory;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				TempDirectory = dialog.SelectedPath;
			}
		}
	}

	private void InitializeComponent()
	{
		this.formatLabel = new Label();
		this.formatBox = new ComboBox();
		this.folderLabel = new Label();
		this.folderBox = new TextBox();
		this.browseButton = new Button();
		this.keepNamesBox = new CheckBox();
		this.okButton = new Button();
		this.cancelButton = new Button();
		this.ContainerPanel.SuspendLayout();
		this.SuspendLayout();
		this.ContainerPanel.Controls.Add(this.formatLabel);
		this.ContainerPanel.Controls.Add(this.formatBox);
		this.ContainerPanel.Controls.Add(this.folderLabel);
		this.ContainerPanel.Controls.Add(this.folderBox);
		this.ContainerPanel.Controls.Add(this.browseButton);
		this.ContainerPanel.Controls.Add(this.keepNamesBox);
		this.ContainerPanel.Controls.Add(this.okButton);
		this.ContainerPanel.Controls.Add(this.cancelButton);
		this.ContainerPanel.Size = new System.Drawing.Size(320, 122);
		this.formatLabel.AutoSize = true;
		this.formatLabel.Location = new System.Drawing.Point(6, 9);
		this.formatLabel.Name = "formatLabel";
		this.formatLabel.Text = "Format:";
		this.formatBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.formatBox.Location = new System.Drawing.Point(80, 6);
		this.formatBox.Name = "formatBox";
		this.formatBox.Size = new System.Drawing.Size(120, 21);
		this.formatBox.TabIndex = 0;
		this.folderLabel.AutoSize = true;
		this.folderLabel.Location = new System.Drawing.Point(6, 38);
		this.folderLabel.Name = "folderLabel";
		this.folderLabel.Text = "Save to:";
		this.folderBox.Location = new System.Drawing.Point(80, 35);
		this.folderBox.Name = "folderBox";
		this.folderBox.Size = new System.Drawing.Size(196, 20);
		this.folderBox.TabIndex = 1;
		this.browseButton.Location = new System.Drawing.Point(280, 34);
		this.browseButton.Name = "browseButton";
		this.browseButton.Size = new System.Drawing.Size(34, 22);
		this.browseButton.SkinPath = "Common/Button";
		this.browseButton.TabIndex = 2;
		this.browseButton.Text = "...";
		this.browseButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.browseButton.Click += new EventHandler(this.OnBrowseClicked);
		this.keepNamesBox.Checked = true;
		this.keepNamesBox.Location = new System.Drawing.Point(80, 64);
		this.keepNamesBox.Name = "keepNamesBox";
		this.keepNamesBox.Size = new System.Drawing.Size(230, 17);
		this.keepNamesBox.SkinPath = "Common/CheckBox";
		this.keepNamesBox.TabIndex = 3;
		this.keepNamesBox.Text = "Keep the file names";
		this.keepNamesBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.okButton.DialogResult = DialogResult.OK;
		this.okButton.Location = new System.Drawing.Point(170, 94);
		this.okButton.Name = "okButton";
		this.okButton.Size = new System.Drawing.Size(70, 24);
		this.okButton.SkinPath = "Common/Button";
		this.okButton.TabIndex = 4;
		this.okButton.Text = "OK";
		this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.cancelButton.DialogResult = DialogResult.Cancel;
		this.cancelButton.Location = new System.Drawing.Point(244, 94);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size(70, 24);
		this.cancelButton.SkinPath = "Common/Button";
		this.cancelButton.TabIndex = 5;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.AcceptButton = this.okButton;
		this.CancelButton = this.cancelButton;
		this.CanSize = false;
		this.ClientSize = new System.Drawing.Size(330, 154);
		this.Name = "SaveOptionsDialog";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Convert images";
		this.ContainerPanel.ResumeLayout(false);
		this.ContainerPanel.PerformLayout();
		this.ResumeLayout(false);
	}
}
