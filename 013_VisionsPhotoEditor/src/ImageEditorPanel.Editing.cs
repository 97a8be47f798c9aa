using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.GUI;
using Dranefen.GUI.Dialogs;
using Dranefen.Global;
using Dranefen.Imaging;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Thumbnails;


public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
	#region Public Methods

	/// <summary>
	/// Gets fully qualified name of image.
	/// </summary>
	public string GetImagePath()
	{
		return currentFilePath;
	}

	/// <summary>
	/// Gets the text shown as the image name.
	/// </summary>
	public string GetImageNameText()
	{
		return footerLabel.Text;
	}

	/// <summary>
	/// Gets a value indicating whether data changed.
	/// </summary>
	public bool IsModified()
	{
		return isProcessing;
	}

	/// <summary>
	/// Gets the current image.
	/// </summary>
	public Bitmap GetPreviewBitmap()
	{
		return currentBitmap;
	}

	/// <summary>
	/// Gets a value indicating whether this instance has image.
	/// </summary>
	public bool HasImage()
	{
		return (currentBitmap != null);
	}

	/// <summary>
	/// Saves the state of all plugin settings panels.
	/// </summary>
	public override void SavePanelState()
	{
		base.SavePanelState();

		foreach (KeyValuePair<Guid, PluginSettingsEditor> pair in pluginSettings)
		{
			// The guid is looked up among filtering plugins first, then among artwork plugins.
			// Guids found in neither are skipped.
			BasePluginController controller = PluginsManager.FilteringPlugins[pair.Key] as BasePluginController;
			StateEnabledPluginConfiguration configuration = null;

			if (controller == null)
			{
				controller = PluginsManager.ArtworkPlugins[pair.Key] as BasePluginController;
			}

			if (controller != null)
			{
				configuration = controller.BaseInstance.Configuration as StateEnabledPluginConfiguration;
				// The dialog state is stored into the plugin's configuration and saved with it.
				configuration.DialogState = pair.Value.SaveState();
				configuration.SaveConfiguration();
			}
		}
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Closes the settings panel and unloads the selected plugin.
	/// </summary>
	private void ResetLayout()
	{
		// The pane returns to its default 300×140 size for the next plugin.
		taskPane.Visible = false;
		taskPane.Size = new Size(300, 140);
		curvesPanel.Visible = false;
		contentHost.SelectedPanel = contentPanel;
		currentPlugin = null;
		settingsEditor = null;
	}

	/// <summary>
	/// Shows the unfiltered image.
	/// </summary>
	private void ShowPreviewImage()
	{
		if (overlayBitmap != null)
		{
			imageBox.Image = overlayBitmap;
		}
		else
		{
			imageBox.Image = currentBitmap;
		}

		imageBox.SetResampledImage();
		imageBox.UpdateImageTracker();
	}

	/// <summary>
	/// Refreshes the preview panel.
	/// </summary>
	private void RefreshPreview()
	{
		UpdatePreviewPanel(false);
	}

	/// <summary>
	/// Updates the preview shown in the selected side panel.
	/// </summary>
	/// <param name="configuring">Boolean value specifying whether plugin is configured.</param>
	private void UpdatePreviewPanel(bool configuring)
	{
		// get corresponding image
		Bitmap image = (overlayBitmap != null) ? overlayBitmap : currentBitmap;

		if (configuring)
		{
			// startTime is reset only when configuring; refreshes keep the earlier time.
			startTime = DateTime.Now;
		}

		// show preview
		if (rightHost.SelectedPanel == filterPanel && !fourthState.IsRefreshedAfter(startTime))
		{
			fourthState.SetThumbnail(image);
		}
		else if (rightHost.SelectedPanel == rotatePanel && !thirdState.IsRefreshedAfter(startTime))
		{
			thirdState.SetThumbnail(image);
		}
		else if (rightHost.SelectedPanel == resizePanel && !secondState.IsRefreshedAfter(startTime))
		{
			secondState.SetThumbnail(image);
		}
		else if (rightHost.SelectedPanel == firstHost && !firstState.IsRefreshedAfter(startTime))
		{
			firstState.SetThumbnail(image);
		}
	}

	/// <summary>
	/// Rotates image.
	/// </summary>
	private void RotateImage()
	{
		RotateFlipForm rotateDialog = new RotateFlipForm();
		DialogResult dialogResult = rotateDialog.ShowDialog(this);

		// perform the rotation
		if (dialogResult == DialogResult.OK)
		{
			Cursor = Cursors.WaitCursor;
			resultImage = CloneImage(currentBitmap);
			resultImage.RotateFlip(rotateDialog.GetRotateFlipType());

			// store the step
			string title = StringTable.GetString(-1715483817);
			// The region covers the whole image at its size before the step, because currentBitmap
			// is replaced only by UpdatePhotoEditorView.
			Rectangle[] regions = new Rectangle[] { new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height) };
			AddHistoryStep(title, regions);

			// update displayed image
			imageBox.Deselect();
			UpdatePhotoEditorView();
			Cursor = Cursors.Default;
		}
	}

	/// <summary>
	/// Resizes image.
	/// </summary>
	private void ResizeImage()
	{
		ResizeDialog resizeDialog = new ResizeDialog(currentBitmap.Size, false);
		resizeDialog.HelpRequested += new HelpEventHandler(ShowImageHelp);
		DialogResult dialogResult = resizeDialog.ShowDialog(this);

		// perform the resize
		if (dialogResult == DialogResult.OK)
		{
			// ignore, when size didn't change
			if (!resizeDialog.OriginalSizeChanged)
			{
				return;
			}

			// resize image
			Cursor = Cursors.WaitCursor;
			ThumbnailAttributes ta = new ThumbnailAttributes(resizeDialog.NewSize, ThumbnailFitTypes.FitImage);
			// With FitImage, any area not covered by the image is left transparent rather than
			// filled.
			ta.BackgroundBrush = Brushes.Transparent;
			resultImage = ThumbnailCreator.FromImage(currentBitmap, ta);

			// store the step
			string title = StringTable.GetString(-1715475370);
			Rectangle[] regions = new Rectangle[] { new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height) };
			AddHistoryStep(title, regions);

			// update displayed image
			imageBox.Deselect();
			UpdatePhotoEditorView();
			Cursor = Cursors.Default;
		}
	}

	/// <summary>
	/// Crops image.
	/// </summary>
	private void CropImage()
	{
		// get selection
		Rectangle[] selectionRect = GetSelectionRectangles();

		// image can't be cropped, when selection is empty
		if (selectionRect == null || selectionRect.Length == 0)
		{
			MsgBox.Show(StringTable.GetString(-1715483837), StringTable.GetString(-1715483900), MessageBoxButtons.OK, MessageBoxIcon.Information, this);
			return;
		}

		Cursor = Cursors.WaitCursor;
		resultImage = CloneImage(currentBitmap);
		// Only the first selection rectangle is used for cropping.
		ImageEditor.CropImage(ref resultImage, selectionRect[0]);

		// store the step
		string title = StringTable.GetString(-1715471241);
		Rectangle[] regions = new Rectangle[] { new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height) };
		AddHistoryStep(title, regions);

		// update displayed image
		imageBox.Deselect();
		UpdatePhotoEditorView();
		Cursor = Cursors.Default;
	}

	/// <summary>
	/// Enables rectangular selection.
	/// </summary>
	private void EnableRectangleSelection()
	{
		imageBox.AllowSelection = true;
		imageBox.SelectionShape = AdvancedPictureBox.SelectionShapes.Rectangle;
	}

	/// <summary>
	/// Enables elliptical selection.
	/// </summary>
	private void EnableEllipseSelection()
	{
		imageBox.AllowSelection = true;
		imageBox.SelectionShape = AdvancedPictureBox.SelectionShapes.Ellipse;
	}

	/// <summary>
	/// Disables selection.
	/// </summary>
	private void DisableSelection()
	{
		imageBox.AllowSelection = false;
	}

	/// <summary>
	/// Saves image.
	/// </summary>
	/// <returns><b>true</b> if saved, <b>false</b> if saving failed.</returns>
	private bool SaveImageInPlace()
	{
		// get original (unmodified) image
		bool imageHasExifThumbnail;
		Bitmap outputImage = GetOriginalBitmap(currentBitmap, out imageHasExifThumbnail);

		// create template file
		string tempFile = MainApplication.GetTempFileName();
		Bitmap[] metaContainer = null;

		try
		{
			Cursor = Cursors.WaitCursor;

			// Frames are prepared for the target format before metadata is merged; on false
			// nothing has been written, and the finally block still runs.
			if (!PrepareSaveFrames(ref metaContainer, imageFormat.Guid))
			{
				return false;
			}

			// merge metadata with image
			if (renderer != null)
			{
				// With a renderer the item's own metadata is written into the bitmap; otherwise
				// EXIF is copied over from originalImage.
				GetExifEditor().CopyExifToImage(outputImage, true);
			}
			else
			{
				ExifEditor.MergeExifWithImage(outputImage, originalImage);
			}

			ImageEditor ie = new ImageEditor(outputImage);

			// get current codec
			ImageCodecInfo codec = GetCurrentCodec();

			if (codec == null)
			{
				throw new Exception(StringTable.GetString(-1715483728));
			}

			EncoderParameters parameters = null;

			// A false result ends the save without an error message.
			if (!MainApplication.FillFormatParameters(codec, null, out parameters))
			{
				return false;
			}

			// The image goes to a temporary file first, so a failing encoder leaves the original
			// file untouched.
			ie.SaveImage(tempFile, metaContainer, codec, false, parameters);
			ie.Dispose();
			ie = null;

			// unload bitmap
			FreeBitmap();

			// copy to destination file
			File.Delete(currentFilePath);
			// File.Move fails when the destination exists, so the original is deleted first. The
			// bitmap was freed just before because a bitmap loaded with Image.FromFile keeps its
			// file locked until disposed.
			File.Move(tempFile, currentFilePath);
			// Reloading resets history and selection, so the panel shows exactly what was written
			// to disk.
			LoadImageFile(currentFilePath);
			UpdateTitle();

			// indicate that item is not changed
			isProcessing = false;

			MsgBox.Show(StringTable.GetString(-1715483745), StringTable.GetString(-1715484058), MessageBoxButtons.OK, MessageBoxIcon.Information, this);

			return true;
		}
		catch (Exception ex)
		{
			MsgBox.Show(string.Format(StringTable.GetString(-1715484076), currentFilePath, ex.Message), StringTable.GetString(-1715484122), MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			return false;
		}
		finally
		{
			// delete temporary file
			if (File.Exists(tempFile) && File.Exists(currentFilePath))
			{
				// After a successful move the temporary file no longer exists, so this only
				// removes leftovers from a failed or cancelled save. It is kept when
				// currentFilePath is gone, as it is then the only copy of the picture.
				File.Delete(tempFile);
			}

			// update cursor
			Cursor = Cursors.Default;

			// Runs on every exit path, including the early false returns.
			SetImageState(outputImage, imageHasExifThumbnail);
		}
	}

	/// <summary>
	/// Saves image as.
	/// </summary>
	/// <returns><b>true</b> if saved, <b>false</b> if saving failed.</returns>
	private bool SaveImageAs()
	{
		// get original (unmodified) image
		bool imageHasExifThumbnail;
		Bitmap outputImage = GetOriginalBitmap(currentBitmap, out imageHasExifThumbnail);

		// create template file
		string tempFile = MainApplication.GetTempFileName();
		string outputFileName = currentFilePath;
		Bitmap[] metaContainer = null;

		try
		{
			Cursor = Cursors.WaitCursor;

			// get codec for the original image
			ImageCodecInfo originalImageCodec = ImagingHelpers.GetCodecFromFilename(outputFileName);
			Bitmap[] images = new Bitmap[] { outputImage };

			// get format before extension changing
			SaveImageDialog saveImageDialog = new SaveImageDialog(images, new ImageFormat(originalImageCodec.FormatID), true);
			saveImageDialog.ShowSaveAs = true;
			saveImageDialog.SaveAs = outputFileName;
			DialogResult dialogResult = saveImageDialog.ShowDialog(this);

			// change extension
			if (saveImageDialog.AutoExtension)
			{
				// The new extension is applied to the current path. Line 440 replaces the name
				// with the dialog's SaveAs value anyway.
				outputFileName = Path.ChangeExtension(currentFilePath, ImagingHelpers.GetImageFormatExtension(saveImageDialog.TargetFormat));
			}

			// on OK save image
			if (dialogResult == DialogResult.OK)
			{
				if (!PrepareSaveFrames(ref metaContainer, saveImageDialog.TargetFormat.Guid))
				{
					return false;
				}

				// prepare the dialog for saving
				saveDialog.Filter = GetFormatTitle(saveImageDialog.TargetFormat);
				saveDialog.FilterIndex = 1;
				saveDialog.FileName = outputFileName;

				// merge metadata with image
				if (renderer != null)
				{
					GetExifEditor().CopyExifToImage(outputImage, true);
				}
				else
				{
					ExifEditor.MergeExifWithImage(outputImage, originalImage);
				}

				// update image name
				outputFileName = saveImageDialog.SaveAs;

				// save image and exif to temporary location
				ImageEditor ie = new ImageEditor(outputImage);

				ie.SaveImage(tempFile, metaContainer, ImagingHelpers.GetCodecFromFormat(saveImageDialog.TargetFormat), false, saveImageDialog.Parameters);
				ie.Dispose();
				ie = null;

				// unload bitmap
				bool originalImageExists = (outputFileName == currentFilePath) && File.Exists(outputFileName);

				// The loaded bitmap is released only when overwriting the file it came from,
				// because only that file is locked. Saving to another name keeps the image in
				// memory.
				if (originalImageExists)
				{
					FreeBitmap();
				}

				// copy to destination file
				if (File.Exists(outputFileName))
				{
					File.Delete(outputFileName);
				}

				// The destination is deleted just before, because File.Move will not overwrite.
				File.Move(tempFile, outputFileName);

				// load image from file
				currentFilePath = outputFileName;

				if (originalImageExists)
				{
					// Reloading is needed only when the bitmap was freed above; otherwise
					// currentBitmap is still valid.
					LoadImageFile(currentFilePath);
				}

				// refresh current image
				UpdatePhotoEditorView();
				UpdateTitle();

				// indicate that item is not changed
				isProcessing = false;

				MsgBox.Show(StringTable.GetString(-1715483745), StringTable.GetString(-1715484058), MessageBoxButtons.OK, MessageBoxIcon.Information, this);

				// Listeners are told only after the file is in place and the title updated.
				OnImageSaved(this, EventArgs.Empty);

				return true;
			}
			else
			{
				return false;
			}
		}
		catch (Exception ex)
		{
			MsgBox.Show(string.Format(StringTable.GetString(-1715484076), currentFilePath, ex.Message), StringTable.GetString(-1715484122), MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			return false;
		}
		finally
		{
			// delete temporary file
			if (File.Exists(tempFile) && File.Exists(currentFilePath))
			{
				File.Delete(tempFile);
			}

			// update cursor
			Cursor = Cursors.Default;

			SetImageState(outputImage, imageHasExifThumbnail);
		}
	}

	/// <summary>
	/// Sets the state of an image after saving.
	/// </summary>
	private void SetImageState(Image image, bool hasExifThumbnail)
	{
	}

	/// <summary>
	/// Sets the state of images after saving.
	/// </summary>
	private void SetImageListState(IList<Image> images, bool hasExifThumbnail)
	{
	}

	/// <summary>
	/// Gets the image to be saved.
	/// </summary>
	private Bitmap GetOriginalBitmap(Bitmap image, out bool hasExifThumbnail)
	{
		hasExifThumbnail = false;
		return SavableCopy(image);
	}

	/// <summary>
	/// Gets a value indicating whether saving is allowed.
	/// </summary>
	private bool IsSaveAllowed()
	{
		return false;
	}

	/// <summary>
	/// Loads image from file.
	/// </summary>
	private void LoadImageFile(string fileName)
	{
		// Old images, history and selection are cleared before loading, so no step or selection
		// refers to the previous image's size.
		ReleaseImages();

		if (renderer != null)
		{
			GetExifEditor().ClearImage();
		}

		ResetHistory();
		ResetSelection();
		// One slot per frame, all empty until filled.
		frameBitmaps = new Bitmap[frameCount];
		// Image.FromFile keeps the file open for the bitmap's lifetime, which is why saving frees
		// the bitmap before replacing the file.
		currentBitmap = Image.FromFile(fileName) as Bitmap;
		// Indexed images are converted to ARGB because Graphics cannot draw onto indexed pixel
		// formats, and filters and crops need a drawable bitmap.
		currentBitmap = ImageEditor.ConvertIndexedToARGB(currentBitmap, true);
		ShowPreviewImage();
		UpdatePhotoEditorView();

		if (renderer != null)
		{
			GetExifEditor().LoadImage(currentBitmap);
		}
	}

	/// <summary>
	/// Gets the save dialog filter for the given format.
	/// </summary>
	private string GetFormatTitle(ImageFormat format)
	{
		if (format.Guid == ImageFormat.Tiff.Guid)
		{
			return StringTable.GetString(-1715484131);
		}

		if (format.Guid == ImageFormat.Bmp.Guid)
		{
			return StringTable.GetString(-1715483921);
		}

		if (format.Guid == ImageFormat.Png.Guid)
		{
			return StringTable.GetString(-1715483967);
		}

		if (format.Guid == ImageFormat.Gif.Guid)
		{
			return StringTable.GetString(-1715483997);
		}

		if (format.Guid == ImageFormat.Jpeg.Guid)
		{
			return StringTable.GetString(-1715484027);
		}

		// Formats other than these five throw; SaveImageAs reports this through its catch block.
		throw new Exception(StringTable.GetString(-1715484330));
	}

	/// <summary>
	/// Gets the title of the given mode.
	/// </summary>
	private string GetModeTitle(int mode)
	{
		switch (mode)
		{
			case 2:
				return StringTable.GetString(-1715484341);
			case 3:
				return StringTable.GetString(-1715484367);
			case 4:
				return StringTable.GetString(-1715484377);
			case 5:
				return StringTable.GetString(-1715484371);
			default:
				// Mode 1 and any unknown value share the default title.
				return StringTable.GetString(-1715484397);
		}
	}

	/// <summary>
	/// Generates a file name that does not exist yet.
	/// </summary>
	/// <param name="fileNameFormat">File name with a placeholder for the number.</param>
	private string GenerateUniqueFileName(string fileNameFormat)
	{
		// The format string takes the number as {0}. With "photo{0}.jpg" this tries photo1.jpg,
		// photo2.jpg and so on, and returns the first free name; null only when every number is
		// taken.
		for (int i = 1; i < int.MaxValue; i++)
		{
			string fileName = string.Format(fileNameFormat, i.ToString());

			if (!File.Exists(fileName))
			{
				return fileName;
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the codec of the current image.
	/// </summary>
	private ImageCodecInfo GetCurrentCodec()
	{
		// The codec comes from the file extension; imageFormat is used only when the extension
		// gives none.
		ImageCodecInfo codec = ImagingHelpers.GetCodecFromFilename(currentFilePath);

		if (codec == null)
		{
			codec = ImagingHelpers.GetCodecFromFormat(imageFormat);
		}

		return codec;
	}

	#endregion

	#region Event processing

	/// <summary>
	/// Shows the selected plugin.
	/// </summary>
	private void ShowPluginSettings(object sender, PluginEventArgs e)
	{
		// remove all setting controls from panel
		filterHost.Controls.Clear();

		// get selected plugin
		currentPlugin = e.GetSelectedPlugin();

		PreviewEnabledPluginBase basePlugin = e.GetSelectedPlugin();

		if (basePlugin is FilteringPluginBase)
		{
			// Region selection follows the plugin's capability. Other plugin types leave the
			// current AllowSelection value unchanged.
			imageBox.AllowSelection = (basePlugin as FilteringPluginBase).SupportsRegionFiltering;
		}

		if (!imageBox.AllowSelection)
		{
			imageBox.Selection.MakeEmpty();
		}

		// get the plugin guid
		Guid guid = basePlugin.GetType().GUID;

		if (!pluginSettings.ContainsKey(guid))
		{
			// create new plugin settings panel
			PluginSettingsEditor settingsPanel = basePlugin.CreateSettingsDialog();

			// A plugin without a settings dialog cannot be configured, so the layout is reset and
			// no panel is cached.
			if (settingsPanel == null)
			{
				MsgBox.Show(string.Format(StringTable.GetString(-1715473182), e.GetSelectedPlugin().Title), StringTable.GetString(-1715473243), MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				ResetLayout();
				return;
			}

			// load default state
			StateEnabledPluginConfiguration config = basePlugin.Configuration as StateEnabledPluginConfiguration;

			if (config.DialogState != null)
			{
				// Events are suspended so that loading the saved state does not fire a preview for
				// every restored value.
				settingsPanel.SuspendEvents();
				settingsPanel.LoadState(config.DialogState);
				settingsPanel.ResumeEvents();
			}

			// update settings event delay
			settingsPanel.SettingsEventDelay = Settings.GetSettingsEventDelay();

			pluginSettings.Add(guid, settingsPanel);
			settingsEditor = settingsPanel;
			// The handler is attached only when the panel is created. Cached panels are reused
			// from pluginSettings, so it is never attached twice.
			settingsEditor.SettingChanged += new EventHandler(OnSettingChanged);
		}
		else
		{
			// use previously created settings panel instance
			settingsEditor = pluginSettings[guid];
		}

		settingsEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		settingsEditor.Width = filterHost.Width;
		filterHost.Controls.Add(settingsEditor);
		// The task pane is kept 75 pixels taller than the settings editor.
		taskPane.Height = settingsEditor.Height + 75;

		actionButton.Visible = settingsEditor.CanResetSettings;
		contentHost.SelectedPanel = filterHost;
		taskPane.Text = string.Format(StringTable.GetString(-1715473279), e.GetSelectedPlugin().Type.ToString(), basePlugin.Title);

		// update description
		if (e.GetSelectedPlugin() is ArtworkPluginBase)
		{
			valueLabel.Text = string.Format(StringTable.GetString(-1715483790), StringTable.GetString(-1715474126), basePlugin.Title);
		}
		else
		{
			valueLabel.Text = string.Format(StringTable.GetString(-1715483790), e.GetSelectedPlugin().Type.ToString(), basePlugin.Title);
		}

		curvesPanel.Visible = true;
		clearButton.Enabled = false;
		taskPane.Visible = true;

		// update image in the background
		settingsEditor.InitiateSettingChangedEvent();
	}

	/// <summary>
	/// Re-applies selected plugin.
	/// </summary>
	private void OnSettingChanged(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			// Invoke is synchronous here, unlike the BeginInvoke calls of the progress handlers,
			// so the caller waits until the new run has been started.
			Invoke(new EventHandler(OnSettingChanged), new object[] { sender, e });
		}
		else
		{
			PreviewEnabledPluginBase plugin = currentPlugin;

			if (settingsEditor != null)
			{
				if (settingsEditor.IsSettingsNeutral)
				{
					clearButton.Enabled = false;
					ShowPreviewImage();
				}
				else if (plugin != null)
				{
					// deactivate apply button until image is filtered
					clearButton.Enabled = false;

					// stop any running filter
					if (filterProcessor.FilterState == ProcessStates.Running)
					{
						filterProcessor.Abort();
					}

					if (artworkProcessor.State == ProcessStates.Running)
					{
						artworkProcessor.Abort();
					}

					// get regions
					int regionCount = imageBox.SelectionRectangles.Length;
					Rectangle[] selectionRects;

					if (regionCount > 0)
					{
						selectionRects = new Rectangle[regionCount];

						for (int i = 0; i < regionCount; i++)
						{
							RectangleF rect = imageBox.SelectionRectangles[i];
							// Casting truncates toward zero. A selection of (10.7, 3.2, 5.9, 4.9)
							// becomes (10, 3, 5, 4).
							selectionRects[i] = new Rectangle((int) rect.X, (int) rect.Y, (int) rect.Width, (int) rect.Height);
						}
					}
					else
					{
						FilteringPluginBase filteringPlugin = plugin as FilteringPluginBase;

						// A plugin that needs a region does nothing without a selection; the
						// unfiltered image is shown instead.
						if (filteringPlugin != null && filteringPlugin.RequiresRegion)
						{
							// update displayed image
							curvesPanel.Visible = false;
							ShowPreviewImage();
							return;
						}
						else
						{
							// Without a selection the whole image is one region.
							selectionRects = new Rectangle[] { new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height) };
						}
					}

					// get source image
					Bitmap sourceImage = (overlayBitmap != null) ? CloneImage(overlayBitmap) : CloneImage(currentBitmap);

					// get parameters
					PluginParameters parameters = (settingsEditor != null) ? settingsEditor.Parameters : null;

					// The unscaled parameters are stored; only the local copy is scaled below.
					activePlugin = plugin;
					pluginParameters = parameters;

					if (plugin is FilteringPluginBase)
					{
						// resample parameters, if needed
						if (scaleFactor != 1d && parameters is IParameterScalable)
						{
							// Parameters are scaled by the inverse of scaleFactor. With
							// scaleFactor 0.5 they are scaled by 2, with 1 they are left as they
							// are.
							parameters = (parameters as IParameterScalable).Scale(1d / scaleFactor);
						}

						FilteringPluginBase filteringPlugin = plugin as FilteringPluginBase;

						filterProcessor.LoadImage(sourceImage);
						filterProcessor.Apply(filteringPlugin, parameters, selectionRects, false);
					}
					else if (plugin is ArtworkPluginBase)
					{
						ArtworkPluginBase artworkPlugin = plugin as ArtworkPluginBase;

						artworkProcessor.LoadImage(sourceImage);
						// Artwork plugins receive the same 1/scaleFactor ratio as an argument
						// instead of scaled parameters.
						artworkProcessor.Apply(artworkPlugin, parameters, selectionRects, 1d / scaleFactor);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the progress indicator.
	/// </summary>
	private void ShowProgressIndicator(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(ShowProgressIndicator), new object[] { sender, e });
		}
		else
		{
			progressBar.Visible = true;
		}
	}

	/// <summary>
	/// Handles the start of filtering.
	/// </summary>
	private void OnFilterStarted(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnFilterStarted), new object[] { sender, e });
		}
		else
		{
			Cursor = Cursors.AppStarting;
			curvesPanel.Visible = true;
			clearButton.Enabled = false;
		}
	}

	/// <summary>
	/// Handles the filtering progress.
	/// </summary>
	private void OnFilterProgress(object sender, ProgressEventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler<ProgressEventArgs>(OnFilterProgress), new object[] { sender, e });
		}
		else
		{
			// The progress percentage is truncated to an integer, so 99.9 shows as 99.
			progressBar.Value = (int) e.ProgressPercents;
		}
	}

	/// <summary>
	/// Handles the end of filtering.
	/// </summary>
	private void OnFilterCompleted(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnFilterCompleted), new object[] { sender, e });
		}
		else
		{
			Cursor = Cursors.Default;
			progressBar.Visible = false;
			resultImage = filterProcessor.Bitmap;
			imageBox.Image = resultImage;
			clearButton.Enabled = true;
		}
	}

	/// <summary>
	/// Handles the abort of filtering.
	/// </summary>
	private void OnFilterStopped(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnFilterStopped), new object[] { sender, e });
		}
		else
		{
			Cursor = Cursors.Default;
			progressBar.Visible = false;
		}
	}

	/// <summary>
	/// Handles the stopping of filtering.
	/// </summary>
	private void OnFilterStopping(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnFilterStopping), new object[] { sender, e });
		}
	}

	/// <summary>
	/// Handles the end of artwork processing.
	/// </summary>
	private void OnArtworkCompleted(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnArtworkCompleted), new object[] { sender, e });
		}
		else
		{
			// update UI
			Cursor = Cursors.Default;
			// The bar is set to full before hiding, so it starts from a completed state the next
			// time it is made visible.
			progressBar.Value = 100;
			progressBar.Visible = false;
			resultImage = artworkProcessor.Bitmap;
			imageBox.Image = resultImage;
			clearButton.Enabled = true;
		}
	}

	/// <summary>
	/// Handles the artwork processing progress.
	/// </summary>
	private void OnArtworkProgress(object sender, ProgressEventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler<ProgressEventArgs>(OnArtworkProgress), new object[] { sender, e });
		}
		else
		{
			progressBar.Value = (int) e.ProgressPercents;
		}
	}

	/// <summary>
	/// Handles the start of artwork processing.
	/// </summary>
	private void OnArtworkStarted(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnArtworkStarted), new object[] { sender, e });
		}
		else
		{
			// update loading bar and progress
			progressBar.Value = 0;
			progressBar.Visible = true;
			Cursor = Cursors.AppStarting;

			// deactivate apply button until image is processed
			clearButton.Enabled = false;
		}
	}

	/// <summary>
	/// Handles the abort of artwork processing.
	/// </summary>
	private void OnArtworkStopped(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnArtworkStopped), new object[] { sender, e });
		}
		else
		{
			Cursor = Cursors.Default;
			progressBar.Visible = false;
		}
	}

	/// <summary>
	/// Handles an artwork step.
	/// </summary>
	private void OnArtworkStep(object sender, ArtworkStepEventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler<ArtworkStepEventArgs>(OnArtworkStep), new object[] { sender, e });
		}
	}

	/// <summary>
	/// Handles an artwork step progress.
	/// </summary>
	private void OnArtworkStepProgress(object sender, ArtworkStepProgressEventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler<ArtworkStepProgressEventArgs>(OnArtworkStepProgress), new object[] { sender, e });
		}
	}

	/// <summary>
	/// Handles a completed artwork step.
	/// </summary>
	private void OnArtworkStepCompleted(object sender, ArtworkStepEventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler<ArtworkStepEventArgs>(OnArtworkStepCompleted), new object[] { sender, e });
		}
	}

	private void HandleResizeDialogRequest(object sender, EventArgs e)
	{
		ResizeImage();
	}

	private void HandleCropToolClick(object sender, EventArgs e)
	{
		CropImage();
	}

	private void HandleRotateToolClick(object sender, EventArgs e)
	{
		RotateImage();
	}

	private void HandleCropButtonClick(object sender, EventArgs e)
	{
		CropImage();
	}

	private void HandleResizeToolClick(object sender, EventArgs e)
	{
		ResizeImage();
	}

	private void HandleRotateButtonClick(object sender, EventArgs e)
	{
		RotateImage();
	}

	private void HandleResizeMenuClick(object sender, EventArgs e)
	{
		ResizeImage();
	}

	private void HandleRotateMenuClick(object sender, EventArgs e)
	{
		RotateImage();
	}

	/// <summary>
	/// Handles the help requests for the resize dialog.
	/// </summary>
	private void ShowImageHelp(object sender, HelpEventArgs hlpevent)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.PhotoEditor_ImageResize);
	}

	private void OnExifSaveFailed(object sender, ExifChangeEventArgs e)
	{
		Bitmap image = GetExifEditor().GetCurrentBitmap();
		currentFrame.Undo(ref image);
	}

	private void OnExifSaved(object sender, ExifChangeEventArgs e)
	{
	}

	private void OnExifSaving(object sender, ExifChangeEventArgs e)
	{
		// The number of affected files is inserted into the message, and the list is refreshed so
		// it shows the changed metadata.
		currentFrame.Push(e.GetExifTags(), e.GetPropertyItems(), ExifOperation.Update, string.Format(StringTable.GetString(-1715483652), e.GetExifTags().Length));
		RefreshFileList();
	}

	private void OnExifAddFailed(object sender, ExifChangeEventArgs e)
	{
		Bitmap image = GetExifEditor().GetCurrentBitmap();
		currentFrame.Undo(ref image);
	}

	private void OnExifAdded(object sender, ExifChangeEventArgs e)
	{
	}

	private void OnExifDeleting(object sender, ExifChangeEventArgs e)
	{
		currentFrame.Push(e.GetExifTags(), e.GetPropertyItems(), ExifOperation.Remove, string.Format(StringTable.GetString(-1715483671), e.GetExifTags().Length));
		RefreshFileList();
	}

	private void OnExifDeleted(object sender, ExifChangeEventArgs e)
	{
	}

	private void OnExifAdding(object sender, ExifChangeEventArgs e)
	{
		currentFrame.Push(e.GetExifTags(), e.GetPropertyItems(), ExifOperation.Merge, string.Format(StringTable.GetString(-1715483709), e.GetExifTags().Length));
		RefreshFileList();
	}

	private void OnExifDeleteFailed(object sender, ExifChangeEventArgs e)
	{
		Bitmap image = GetExifEditor().GetCurrentBitmap();
		currentFrame.Undo(ref image);
	}

	/// <summary>
	/// Updates controls depending on the selection.
	/// </summary>
	private void UpdateSelectionControls(object sender, EventArgs e)
	{
		if (settingsEditor != null)
		{
			settingsEditor.InitiateSettingChangedEvent();
		}

		// Cropping is offered only for exactly one non-empty rectangle, matching CropImage's use
		// of the first one.
		if (!imageBox.IsSelectionEmpty && imageBox.SelectionRectangles.Length == 1)
		{
			resetButton.Enabled = openMenuItem.Enabled = true;
		}
		else
		{
			resetButton.Enabled = openMenuItem.Enabled = false;
		}
	}

	/// <summary>
	/// Sets the drag effect.
	/// </summary>
	private void SetDragEffect(object sender, DragEventArgs e)
	{
		// allow only images from the same source
		e.Effect = e.Data.GetDataPresent(typeof(GraphicImagesList)) ? DragDropEffects.Link : DragDropEffects.None;
	}

	/// <summary>
	/// Loads the dropped image.
	/// </summary>
	private void HandleDragDrop(object sender, DragEventArgs e)
	{
		if (e.Data.GetDataPresent(typeof(GraphicImagesList)))
		{
			GraphicImagesList list = e.Data.GetData(typeof(GraphicImagesList)) as GraphicImagesList;

			if (list != null && list.Count > 0)
			{
				// Only the first dropped item is loaded, from the path stored in its Tag.
				LoadMedia(list[0].Tag as string);
			}
		}
	}

	private void ToggleImageTracker(object sender, EventArgs e)
	{
		// The assignment updates the picture box and persists the same value to the settings.
		Settings.SetShowImageTracker(imageBox.ShowImageTracker = recentMenuItem.Checked);
	}

	private void HandleRectangleSelectClick(object sender, EventArgs e)
	{
		EnableRectangleSelection();
	}

	private void HandleEllipseSelectClick(object sender, EventArgs e)
	{
		EnableEllipseSelection();
	}

	private void HandleNoSelectClick(object sender, EventArgs e)
	{
		DisableSelection();
	}

	private void SelectAllClick(object sender, EventArgs e)
	{
		imageBox.SelectAll();
	}

	private void DeselectClick(object sender, EventArgs e)
	{
		imageBox.Deselect();
	}

	private void InvertSelectionClick(object sender, EventArgs e)
	{
		imageBox.InvertSelection();
	}

	private void HandleSaveAsClick(object sender, EventArgs e)
	{
		SaveImageAs();
	}

	private void ShowExportMenu(object sender, EventArgs e)
	{
		// The menu opens directly below the button.
		historyMenu.Show(cancelButton, new Point(0, cancelButton.Height));
	}

	#endregion
}
