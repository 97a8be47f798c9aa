using System;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.Global;

/// <summary>
/// The editor's way to the picture-properties form (SaveImageForm), which edits the EXIF
/// properties of the image's file and saves the file with them.
/// </summary>
public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
	/// <summary>
	/// Adds "Properties..." to the file menu (beside save and save as).
	/// </summary>
	private void InitializeExifForm()
	{
		ToolStripMenuItem propertiesMenuItem = new ToolStripMenuItem();
		propertiesMenuItem.Name = "propertiesMenuItem";
		propertiesMenuItem.Text = "Properties...";
		propertiesMenuItem.Click += new EventHandler(OnPropertiesClicked);
		historyMenu.Items.Add(propertiesMenuItem);
	}

	private void OnPropertiesClicked(object sender, EventArgs e)
	{
		ShowImageProperties();
	}

	/// <summary>
	/// Opens the properties form on the image's file, offering first to save the image's changes
	/// into it. When the form saved the file, the editor opens it again, unless changes not saved
	/// are still in the editor.
	/// </summary>
	private void ShowImageProperties()
	{
		if (!HasImage() || !ConfirmAction("The image has unsaved changes. Save them before editing its properties?"))
		{
			return;
		}

		// The form gets the picture read from the file's path: GDI+ under Mono reads a JPEG's EXIF
		// only that way, not from a stream.
		Bitmap picture = new Bitmap(currentFilePath);

		using (SaveImageForm form = new SaveImageForm(currentFilePath, picture))
		{
			DialogResult result = form.ShowDialog(this);
			picture.Dispose();

			if (result == DialogResult.OK && !IsModified())
			{
				OpenImageFile(currentFilePath);
			}
		}
	}
}
