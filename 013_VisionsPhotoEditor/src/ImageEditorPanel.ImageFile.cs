using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using Dranefen.GUI;
using Dranefen.General.Imaging;
using Dranefen.Global;
using Dranefen.Imaging;
using Dranefen.PluginServices;

/// <summary>
/// The editor's core: opening, showing and closing an image, the history of its edits and the
/// panel's state.
/// </summary>
public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
	/// <summary>
	/// Raised after the image was saved under a new name.
	/// </summary>
	public event EventHandler ImageSaved;

	/// <summary>
	/// Sets the panel to the session's settings and shows the empty page.
	/// </summary>
	private void InitializeBase()
	{
		currentFrame = new ImageUndoStack(Settings.ImageUpdateDelay);
		InitializePlugins();
		InitializeExifForm();

		imageBox.ShowImageTracker = recentMenuItem.Checked = Settings.ShowTracker;
		imageBox.AllowSelectionTransform = pluginMenuItem.Checked = Settings.EditSelectionMode;
		selectionMode = imageBox.SelectionType = Settings.SelectionType;
		aspectRatio = imageBox.SelectionAspectRatio = (float)Settings.SelectionWidth / (float)Settings.SelectionHeight;
		imageBox.SelectionFixedSize = new Size(Settings.SelectionFixedWidth, Settings.SelectionFixedHeight);
		RefreshTrackerMenu();

		ResetLayout();
		effectsHost.SelectedPanel = previewHost;
		UpdateImageInfo();
		UpdateTitle();
	}

	#region Open and close

	/// <summary>
	/// Lets the user choose an image file and opens it.
	/// </summary>
	private void BrowseForImage()
	{
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.Filter = "Images|" + string.Join(";", Extensions.GetSupportedImageFilesExtensions(";", string.Empty));

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				OpenImageFile(dialog.FileName);
			}
		}
	}

	/// <summary>
	/// Opens the image in place of the current one, which is closed first (asking to save its
	/// changes).
	/// </summary>
	private void OpenImageFile(string fileName)
	{
		if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
		{
			return;
		}

		if (CloseImage(false))
		{
			OpenImage(fileName);
		}
	}

	/// <summary>
	/// Opens a dropped image.
	/// </summary>
	private void LoadMedia(string fileName)
	{
		OpenImageFile(fileName);
	}

	/// <summary>
	/// Loads the image file into the editor; a multi-frame image is shown at its first frame.
	/// </summary>
	private void OpenImage(string fileName)
	{
		Cursor = Cursors.WaitCursor;

		try
		{
			currentFilePath = fileName;

			// The untouched image keeps the file's EXIF properties for saving. It is read from
			// memory, so the file stays free to be replaced.
			if (originalImage != null)
			{
				originalImage.Dispose();
			}

			originalImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName))) as Bitmap;
			imageFormat = new ImageFormat(originalImage.RawFormat.Guid);

			LoadImageFile(fileName);
			LoadImage(originalImage);

			if (isAnimated)
			{
				Bitmap wholeImage = currentBitmap;
				ShowFrame(true);
				wholeImage.Dispose();
			}

			if (Settings.FitImageOnOpen)
			{
				imageBox.Fit(AdvancedPictureBox.FitTypes.FitBest);
			}

			isProcessing = false;
			UpdateTitle();
		}
		catch (Exception ex)
		{
			MsgBox.Show(string.Format("{0}\n{1}", fileName, ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			ReleaseImages();
			currentFilePath = null;
			effectsHost.SelectedPanel = previewHost;
			UpdateTitle();
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	/// <summary>
	/// Closes the image, asking first to save its changes.
	/// </summary>
	/// <param name="closingHost">True when the window closes, so the empty page is not shown.</param>
	/// <returns>False when the user cancelled.</returns>
	internal bool CloseImage(bool closingHost)
	{
		if (!HasImage())
		{
			return true;
		}

		if (!PromptSaveChanges(AppMessages.xEditorFile_CloseQuestion, AppMessages.xEditorFile_SaveChangesQuestion))
		{
			return false;
		}

		ReleaseImages();
		ResetHistory();

		if (originalImage != null)
		{
			originalImage.Dispose();
			originalImage = null;
		}

		currentFilePath = null;
		isProcessing = false;
		isAnimated = false;
		frameCount = 0;
		frameIndex = 0;
		frames = null;
		frameBitmaps = null;
		trackerPanel.Visible = false;

		if (!closingHost)
		{
			ResetSelection();
			effectsHost.SelectedPanel = previewHost;
			UpdateImageInfo();
			UpdateTitle();
		}

		return true;
	}

	/// <summary>
	/// Disposes the bitmaps of the open image (all its frames, and a pending result).
	/// </summary>
	private void ReleaseImages()
	{
		imageBox.Image = null;

		if (frameBitmaps != null)
		{
			for (int i = 0; i < frameBitmaps.Length; i++)
			{
				if (frameBitmaps[i] != null)
				{
					frameBitmaps[i].Dispose();
					frameBitmaps[i] = null;
				}
			}
		}

		if (resultImage != null && resultImage != currentBitmap)
		{
			resultImage.Dispose();
		}

		resultImage = null;
		FreeBitmap();
	}

	/// <summary>
	/// Disposes the current bitmap, releasing the file it was read from.
	/// </summary>
	private void FreeBitmap()
	{
		imageBox.Image = null;

		if (currentBitmap != null)
		{
			currentBitmap.Dispose();
			currentBitmap = null;
		}
	}

	#endregion

	#region Display

	/// <summary>
	/// Shows the editor page with the bitmap in the image box.
	/// </summary>
	private void DisplayImage(Bitmap image)
	{
		effectsHost.SelectedPanel = effectsPanel;
		imageBox.Image = image;
	}

	/// <summary>
	/// Takes the result of an edit as the current image and refreshes the view, the image's
	/// details and the history buttons.
	/// </summary>
	private void UpdatePhotoEditorView()
	{
		if (resultImage != null)
		{
			if (resultImage != currentBitmap)
			{
				Bitmap previous = currentBitmap;
				currentBitmap = resultImage;

				if (isAnimated && frameBitmaps != null)
				{
					frameBitmaps[frameIndex] = currentBitmap;
				}

				if (previous != null)
				{
					previous.Dispose();
				}
			}

			resultImage = null;
		}

		DisplayImage(currentBitmap);
		ShowPreviewImage();
		UpdatePreviewPanel(true);
		UpdateImageInfo();
		UpdateTitle();

		undoButton.Enabled = currentFrame.CanUndo();
		redoButton.Enabled = currentFrame.CanRedo();
	}

	/// <summary>
	/// Shows the size of the image (and of its frames).
	/// </summary>
	private void UpdateImageInfo()
	{
		if (currentBitmap == null)
		{
			sizeLabel.Text = string.Empty;
		}
		else if (isAnimated)
		{
			sizeLabel.Text = string.Format("{0} x {1} pixels, frame {2} of {3}", currentBitmap.Width, currentBitmap.Height, frameIndex + 1, frameCount);
		}
		else
		{
			sizeLabel.Text = string.Format("{0} x {1} pixels", currentBitmap.Width, currentBitmap.Height);
		}
	}

	/// <summary>
	/// Shows the name of the image in the panel and in its window's title.
	/// </summary>
	internal void UpdateTitle()
	{
		string name = String.IsNullOrEmpty(currentFilePath) ? string.Empty : Path.GetFileName(currentFilePath);

		printTitle = name;
		footerLabel.Text = name;

		Form form = FindForm();

		if (form != null)
		{
			form.Text = (name.Length > 0) ? string.Format("{0} - {1}", footerLabel.Text, Application.ProductName) : Application.ProductName;
		}
	}

	#endregion

	#region Properties page and plugins

	/// <summary>
	/// Creates the EXIF editor on the properties page the first time the page is shown; its
	/// changes go into the image's history.
	/// </summary>
	private void PreparePreview()
	{
		if (renderer == null)
		{
			renderer = new ExifEditorPanel();
			renderer.Dock = DockStyle.Fill;
			renderer.AddSavingHandler(new EventHandler<ExifChangeEventArgs>(OnExifSaving));
			renderer.AddSavedHandler(new EventHandler<ExifChangeEventArgs>(OnExifSaved));
			renderer.AddSaveFailedHandler(new EventHandler<ExifChangeEventArgs>(OnExifSaveFailed));
			renderer.AddAddingHandler(new EventHandler<ExifChangeEventArgs>(OnExifAdding));
			renderer.AddAddedHandler(new EventHandler<ExifChangeEventArgs>(OnExifAdded));
			renderer.AddAddFailedHandler(new EventHandler<ExifChangeEventArgs>(OnExifAddFailed));
			renderer.AddDeletingHandler(new EventHandler<ExifChangeEventArgs>(OnExifDeleting));
			renderer.AddDeletedHandler(new EventHandler<ExifChangeEventArgs>(OnExifDeleted));
			renderer.AddDeleteFailedHandler(new EventHandler<ExifChangeEventArgs>(OnExifDeleteFailed));
			overlayPanel.Controls.Add(renderer);
		}

		ActivatePreview();
	}

	/// <summary>
	/// Shows the EXIF properties of the open image on the properties page.
	/// </summary>
	private void ActivatePreview()
	{
		if (renderer != null)
		{
			renderer.SetImage(originalImage);
		}
	}

	/// <summary>
	/// Shows the properties again after an EXIF change.
	/// </summary>
	private void RefreshFileList()
	{
		if (renderer != null)
		{
			renderer.RefreshView();
		}
	}

	/// <summary>
	/// Applies the previewed plugin result to the image, as a step of its history.
	/// </summary>
	private void OnClearClicked(object sender, EventArgs e)
	{
		// An artwork runs again on the image in its progress form; cancelled, the preview stays.
		if (resultImage != null && !ApplyArtwork())
		{
			return;
		}

		if (resultImage != null && resultImage != currentBitmap)
		{
			// The processor keeps its own bitmap, so the image takes a copy of it.
			resultImage = CloneImage(resultImage);
			AddHistoryStep(currentPlugin != null ? currentPlugin.Title : string.Empty, new Rectangle[] { new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height) });
			UpdatePhotoEditorView();
		}

		ResetLayout();
	}

	/// <summary>
	/// Drops the previewed plugin result and shows the image as it was.
	/// </summary>
	private void OnBrowseClicked(object sender, EventArgs e)
	{
		if (filterProcessor != null && filterProcessor.FilterState == ProcessStates.Running)
		{
			filterProcessor.Abort();
		}

		if (artworkProcessor != null && artworkProcessor.State == ProcessStates.Running)
		{
			artworkProcessor.Abort();
		}

		resultImage = null;
		curvesPanel.Visible = false;
		ShowPreviewImage();
		ResetLayout();
	}

	/// <summary>
	/// Resets the plugin's settings to their defaults.
	/// </summary>
	private void OnActionClicked(object sender, EventArgs e)
	{
		if (settingsEditor != null)
		{
			settingsEditor.ResetSettings();
		}
	}

	#endregion

	#region Edits and history

	/// <summary>
	/// The EXIF editor showing the image's properties, when it is open.
	/// </summary>
	private ExifEditorPanel GetExifEditor()
	{
		return renderer;
	}

	/// <summary>
	/// A copy of the image decoded from PNG data (lossless): libgdiplus, the GDI+ of Windows Forms
	/// under Mono, keeps property items only on decoded bitmaps, so only such a copy can take the
	/// file's EXIF properties before it is saved.
	/// </summary>
	private static Bitmap SavableCopy(Bitmap image)
	{
		MemoryStream data = new MemoryStream();
		image.Save(data, ImageFormat.Png);

		// The bitmap reads from the stream for as long as it lives, so the stream stays open.
		return new Bitmap(data);
	}

	private Bitmap CloneImage(Bitmap image)
	{
		return ImagingHelpers.FastImageCopy(image);
	}

	private Bitmap CopyBitmap(Bitmap image)
	{
		return ImagingHelpers.FastImageCopy(image);
	}

	/// <summary>
	/// The selection as whole-pixel rectangles; empty without a selection.
	/// </summary>
	private Rectangle[] GetSelectionRectangles()
	{
		if (imageBox.IsSelectionEmpty || imageBox.SelectionRectangles == null)
		{
			return new Rectangle[0];
		}

		RectangleF[] selection = imageBox.SelectionRectangles;
		Rectangle[] rectangles = new Rectangle[selection.Length];

		for (int i = 0; i < selection.Length; i++)
		{
			rectangles[i] = new Rectangle((int)selection[i].X, (int)selection[i].Y, (int)selection[i].Width, (int)selection[i].Height);
		}

		return rectangles;
	}

	/// <summary>
	/// Records the regions of the current image, before resultImage replaces it, as an undo step.
	/// </summary>
	private void AddHistoryStep(string title, Rectangle[] regions)
	{
		currentFrame.Push(currentBitmap, regions, title);
		isProcessing = true;
	}

	/// <summary>
	/// Starts a new history for the image.
	/// </summary>
	private void ResetHistory()
	{
		currentFrame = new ImageUndoStack(Settings.ImageUpdateDelay);
		undoButton.Enabled = false;
		redoButton.Enabled = false;
	}

	private void ResetSelection()
	{
		imageBox.Deselect();
	}

	private void OnUndoClicked(object sender, EventArgs e)
	{
		if (currentFrame.CanUndo())
		{
			Bitmap image = currentBitmap;
			currentFrame.Undo(ref image);
			SetEditedBitmap(image);
		}
	}

	private void OnRedoClicked(object sender, EventArgs e)
	{
		if (currentFrame.CanRedo())
		{
			Bitmap image = currentBitmap;
			currentFrame.Redo(ref image);
			SetEditedBitmap(image);
		}
	}

	/// <summary>
	/// Shows the bitmap an undo or redo left; the image counts as changed unless the history is
	/// back at its saved step.
	/// </summary>
	private void SetEditedBitmap(Bitmap image)
	{
		currentBitmap = image;

		if (isAnimated && frameBitmaps != null)
		{
			frameBitmaps[frameIndex] = image;
		}

		isProcessing = !currentFrame.IsSaved();
		imageBox.Deselect();
		UpdatePhotoEditorView();
	}

	private void OnFlipClicked(object sender, EventArgs e)
	{
		RotateImage();
	}

	private void OnCropClicked(object sender, EventArgs e)
	{
		CropImage();
	}

	/// <summary>
	/// The saved file is now the state the history compares with.
	/// </summary>
	private void OnImageSaved(object sender, EventArgs e)
	{
		currentFrame.MarkSaved();

		if (ImageSaved != null)
		{
			ImageSaved(sender, e);
		}
	}

	#endregion
}
