/*
 * Handles the editor panel's interface events and its support for multi-frame images. The open,
 * save, share, mail, print and backup handlers first ask through PromptSaveChanges whether unsaved
 * edits should be saved. Frames are decoded lazily: LoadImage sizes the frame arrays, DecodeFrame
 * fills a slot on first use, and ShowFrame swaps the shown bitmap and undo stack. The fields
 * frameIndex, frameCount, frameBitmaps and frames are shared by all frame methods. isZoomed keeps
 * the frame number box and the frame display from updating each other in a loop.
 */
using System;
using System.Collections.Generic;
using Dranefen.Global;
using Dranefen.GUI;
using Dranefen.General;
using System.Windows.Forms;
using Dranefen.EditorGlobal;
using System.IO;
using Dranefen.Imaging;
using System.Drawing;
using Dranefen.GUI.Dialogs;
using Dranefen.Global.Mail;
using Dranefen.Global.Upload;
using Dranefen.General.Imaging;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Diagnostics;

public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
	private void OnMainLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		BrowseForImage();
	}
	private void OnDragOverImage(object sender, DragEventArgs e)
	{
		// Accepts the same three payloads that OnImageDropped reads: the app's image list, a list
		// of path strings, or a standard file drop.
		if (!(e.Data.GetDataPresent(typeof(GraphicImagesList))) && !(e.Data.GetDataPresent(typeof(List<string>))) && !(e.Data.GetDataPresent(DataFormats.FileDrop)))
			e.Effect = DragDropEffects.None;
		else
			e.Effect = DragDropEffects.Move;
	}
	private void OnImageDropped(object sender, DragEventArgs e)
	{
		// The formats are checked in a fixed order, so a drop carrying several formats uses the
		// image list first. In every case only the first item is opened.
		if (e.Data.GetDataPresent(typeof(GraphicImagesList)))
		{
			GraphicImagesList images = e.Data.GetData(typeof(GraphicImagesList)) as GraphicImagesList;
			// An empty list opens nothing. The Tag is cast with as, so a Tag that is not a string
			// passes null to OpenImageFile.
			if (images != null)
				if (images.Count > 0)
					OpenImageFile(images[0].Tag as string);
		}
		else if (e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (files.Length > 0)
				OpenImageFile(files[0]);
		}
		else if (e.Data.GetDataPresent(typeof(List<string>)))
		{
			List<string> list = e.Data.GetData(typeof(List<string>)) as List<string>;
			if (list.Count > 0)
				OpenImageFile(list[0]);
		}
	}
	private void OnRefreshRequested(object sender, EventArgs e)
	{
		BrowseForImage();
	}
	private void OnPromptSaveClicked(object sender, EventArgs e)
	{
		CloseImage(false);
	}
	private void OnMenuButtonClicked(object sender, EventArgs e)
	{
		buttonMenu.Show(helpButton, new Point(0, helpButton.Height));
	}
	private void ShareCurrentFile()
	{
		if (!ConfirmAction(AppMessages.xEditorFile_ShareQuestion))
			return;
		// Shares under displayName when it is set, otherwise under the file name without its
		// extension. For example, a path ending in photo.jpg is shared as photo.
		OAuthCredentials destination = !String.IsNullOrEmpty(displayName) ? new OAuthCredentials(currentFilePath, displayName) : new OAuthCredentials(currentFilePath, Path.GetFileNameWithoutExtension(currentFilePath));
		OAuthCredentials[] destinations = new OAuthCredentials[] { destination };
		ItemTransfer.Share(destinations, this);
	}
	void ShowSelectionDialog()
	{
		// The dialog is seeded from Settings. Only on OK are its values written back to Settings
		// and applied to imageBox. The finally block disposes the dialog on every path.
		SelectionDialog dialog = new SelectionDialog();
		try
		{
			dialog.SetSelectionType(Settings.SelectionType);
			dialog.SetFirstSize(new Size(Settings.SelectionWidth, Settings.SelectionHeight));
			dialog.SetSecondSize(new Size(Settings.SelectionFixedWidth, Settings.SelectionFixedHeight));
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				Settings.SelectionType = dialog.GetSelectionType();
				Settings.SelectionWidth = dialog.GetFirstSize().Width;
				Settings.SelectionHeight = dialog.GetFirstSize().Height;
				Settings.SelectionFixedWidth = dialog.GetSecondSize().Width;
				Settings.SelectionFixedHeight = dialog.GetSecondSize().Height;
				selectionMode = imageBox.SelectionType = dialog.GetSelectionType();
				// The ratio is computed in floating point, so a first size of 4 by 3 gives about
				// 1.333 instead of the integer 1.
				aspectRatio = imageBox.SelectionAspectRatio = (float)dialog.GetFirstSize().Width / (float)dialog.GetFirstSize().Height;
				imageBox.SelectionFixedSize = dialog.GetSecondSize();
			}
		}
		finally
		{
			dialog.Dispose();
		}
	}
	private void OnShareClicked(object sender, EventArgs e)
	{
		ShareCurrentFile();
	}
	private void OnPanelSelected(object sender, PanelsHost.HostedPanelEventArgs e)
	{
		if (e.SelectedPanel == fifthHost)
		{
			ActivatePreview();
			return;
		}
		RefreshPreview();
	}
	private void OnNextFrameClicked(object sender, EventArgs e)
	{
		// Advances one frame and wraps past the last frame back to 0, e.g. with 5 frames index 4
		// becomes 0. Without frames (no image) there is nothing to step through.
		if (frameCount == 0)
			return;
		frameIndex = (frameIndex += 1) % frameCount;
		ShowCurrentFrame();
	}
	private void OnPreviousFrameClicked(object sender, EventArgs e)
	{
		// Steps back, wrapping from the first frame to the last; with 5 frames, index 0 becomes 4.
		// With no frames the index ends at -1, and ShowFrame's range check then does nothing.
		frameIndex--;
		if (frameIndex < 0)
		{
			frameIndex = frameCount - 1;
		}
		ShowCurrentFrame();
	}
	private void OnFrameNumberEdited(object sender, EventArgs e)
	{
		// Debounces typing. The idle command is created once with 200 as its delay, and each edit
		// calls Touch, so ApplyFrameNumber runs only after the edits pause.
		if (idleCommand == null)
		{
			idleCommand = new OnIdleCommand(200);
			idleCommand.Idle += new EventHandler(OnIdleElapsed);
		}
		idleCommand.Touch();
	}
	void OnIdleElapsed(object sender, EventArgs e)
	{
		InvokeManager.Generic.InvokeMethod(this, new InvokeHandler(ApplyFrameNumber));
	}
	void ApplyFrameNumber()
	{
		// The box shows 1-based numbers while frameIndex is 0-based, so a value of 3 selects index
		// 2. isZoomed is set during the change so that ShowFrame does not write the value back
		// into the box.
		if (!isZoomed)
		{
			isZoomed = true;
			frameIndex = (int)frameNumeric.Value - 1;
			ShowCurrentFrame();
			isZoomed = false;
		}
	}
	void LoadImage(Bitmap image)
	{
		// Frame state is reset before the new bitmap is inspected, so counts from a previously
		// loaded image do not carry over.
		currentFrame2 = 0;
		frameCount = 0;
		frameIndex = 0;
		isAnimated = false;
		if (image != null && image.FrameDimensionsList != null)
		{
			// Only the first frame dimension is used. The image counts as animated when that
			// dimension has more than one frame.
			frameDimension = new FrameDimension(image.FrameDimensionsList[0]);
			frameCount = frameDimension != null ? image.GetFrameCount(frameDimension) : 0;
			isAnimated = frameCount > 1;
			if (isAnimated)
			{
				frames = new ImageUndoStack[frameCount];
				frameBitmaps = new Bitmap[frameCount];
				// Frame 0 is decoded from the bitmap passed in, so no file is opened. DecodeFrame
				// also creates frames[0], which is why currentFrame is read only afterwards.
				frameBitmaps[0] = DecodeFrame(image, 0);
				currentFrame = frames[0];
			}
		}
		if (isAnimated)
		{
			frameNumeric.Maximum = frameCount;
			frameLabel.Text = AppMessages.xEditorFile_FramesCount + frameCount.ToString();
			trackerPanel.Visible = true;
		}
		else
		{
			// A still image gets one fresh undo stack and no frame dimension, and the frame
			// tracker is hidden.
			currentFrame = new ImageUndoStack(Settings.ImageUpdateDelay);
			frameDimension = null;
			trackerPanel.Visible = false;
		}
	}
	Bitmap GetFrameBitmap(int index)
	{
		return DecodeFrame(null, index);
	}
	/// <summary>
	/// Returns the cached bitmap when one exists. Otherwise it decodes the frame from tmp, or from
	/// a fresh read of currentFilePath when tmp is null, gives the frame a new undo stack, and
	/// caches a copy.
	/// </summary>
	Bitmap DecodeFrame(Bitmap tmp, int index)
	{
		if (frameBitmaps[index] == null)
		{
			FileStream stream = null;
			Bitmap frame = null;
			try
			{
				if (tmp == null)
				{
					// FileShare.ReadWrite lets the file stay open elsewhere while the frame is
					// read.
					stream = new FileStream(currentFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					frame = Image.FromStream(stream, true, false) as Bitmap;
				}
				else
					frame = tmp;
				frames[index] = new ImageUndoStack(Settings.ImageUpdateDelay);
				frame.SelectActiveFrame(frameDimension, index);
				// The copy is cached rather than the decoded image, because an image read from the
				// file is disposed in finally.
				frameBitmaps[index] = CopyBitmap(frame);
				currentFrame2++;
			}
			finally
			{
				// Only the stream and bitmap opened here are released; a bitmap supplied by the
				// caller stays with the caller.
				if (tmp == null)
				{
					if (stream != null)
					{
						stream.Close();
						stream = null;
					}
					if (frame != null)
					{
						frame.Dispose();
						frame = null;
					}
				}
			}
		}
		return frameBitmaps[index];
	}
	void ShowCurrentFrame()
	{
		ShowFrame(true);
	}
	void ShowFrame(bool refresh)
	{
		// Still images and out-of-range indices are ignored. GetFrameBitmap ensures the frame is
		// decoded before its bitmap and undo stack become current.
		if (isAnimated && frameIndex >= 0 && frameIndex < frameCount)
		{
			GetFrameBitmap(frameIndex);
			currentBitmap = frameBitmaps[frameIndex];
			currentFrame = frames[frameIndex];
			if (refresh)
			{
				DisplayImage(currentBitmap);
				UpdateImageInfo();
				ShowPreviewImage();
				imageBox.Fit(AdvancedPictureBox.FitTypes.FitBest);
				UpdatePreviewPanel(true);
			}
			// Skipped while ApplyFrameNumber runs, so the box is synced only when the frame was
			// changed some other way.
			if (!isZoomed)
			{
				isZoomed = true;
				frameNumeric.Value = frameIndex + 1;
				isZoomed = false;
			}
		}
	}
	/// <summary>
	/// Returns false only when an animated image is about to be saved in a format other than TIFF
	/// and the user answers No, so the caller can stop the save. Still images pass through
	/// unchanged.
	/// </summary>
	bool PrepareSaveFrames(ref Bitmap[] additionalFrames, Guid formatId)
	{
		if (isAnimated)
		{
			if (formatId != ImageFormat.Tiff.Guid)
			{
				DialogResultType answer = MsgBox.Show(AppMessages.xEditorFile_SubstituteImageFrames, AppMessages.xEditorFile_SubstituteImageFramesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, this);
				if (answer == DialogResultType.No)
					return false;
				// The user agreed to keep one frame. The current frame becomes the image, and
				// every other frame is fetched through GetFrameBitmap, which decodes it if it is
				// not yet cached, and then disposed. Afterwards the panel no longer treats the
				// image as animated.
				currentBitmap = frameBitmaps[frameIndex];
				additionalFrames = null;
				for (int i = 0; i < frameCount; i++)
				{
					if (i != frameIndex)
					{
						if (GetFrameBitmap(i) != null)
						{
							frameBitmaps[i].Dispose();
							frameBitmaps[i] = null;
						}
					}
				}
				frameBitmaps = null;
				isAnimated = false;
				trackerPanel.Visible = false;
			}
			else
			{
				// For TIFF, frame 0 becomes the main image and the remaining frames become
				// additionalFrames. For example, 4 frames give 3 additional ones.
				currentBitmap = frameBitmaps[0];
				additionalFrames = new Bitmap[frameBitmaps.Length - 1];
				for (int i = 1; i < frameBitmaps.Length; i++)
					additionalFrames[i - 1] = GetFrameBitmap(i);
			}
		}
		return true;
	}
	private void OnPrintClicked(object sender, EventArgs e)
	{
		PrintImages();
	}
	void PrintImages()
	{
		bool freeTemp = false;
		List<Image> imagesToPrint = new List<Image>();
		// An animated image prints every frame, each one passed through GetOriginalBitmap.
		// SetImageListState receives the freeTemp value from the last of those calls.
		if (isAnimated && frameBitmaps.Length > 0)
		{
			for (int i = 0; i < frameBitmaps.Length; i++)
			{
				Bitmap frame = GetOriginalBitmap(GetFrameBitmap(i), out freeTemp);
				imagesToPrint.Add(frame);
			}
		}
		else
		{
			Bitmap image = GetOriginalBitmap(currentBitmap, out freeTemp);
			imagesToPrint.Add(image);
		}
		MainApplication.ShowPrintDialog(imagesToPrint, printTitle, this);
		SetImageListState(imagesToPrint, freeTemp);
	}
	private void OnPrintMenuClicked(object sender, EventArgs e)
	{
		PrintImages();
	}
	public void SetSidebarVisible(bool visible)
	{
		dimensionsPanel.Visible = visible;
	}
	private void OnRestartClicked(object sender, EventArgs e)
	{
		DialogResultType ans = MsgBox.Show(AppMessages.xMainWindow_EditorRemoveUneditedChangesQuestion, AppMessages.xMainWindow_QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, this);
		if (ans == DialogResultType.Yes)
		{
			// The path is kept in a local and the image is closed. Only if CloseImage returns true
			// and a host form exists is the form closed and the helper program started with the
			// path formatted into its argument.
			string fileName = currentFilePath;
			bool isOk = CloseImage(false);
			if (isOk)
			{
				Form form = FindForm();
				if (form != null)
				{
					form.Close();
					Process.Start(Path.Combine(MainApplication.ApplicationLocation, AppMessages.xEditorFile_RemoveUneditedCommand), String.Format(AppMessages.xEditorFile_RemoveUneditedArgument, fileName));
				}
			}
		}
	}
	private void OnViewPanelSelected(object sender, EventArgs e)
	{
		// Each tool-panel handler switches the main host to toolsPanel, selects the matching
		// right-hand panel, and refreshes the preview.
		mainPanelsHost.SelectedPanel = toolsPanel;
		rightHost.SelectedPanel = firstHost;
		RefreshPreview();
	}
	private void OnPreviewPanelShown(object sender, EventArgs e)
	{
		PreparePreview();
		mainPanelsHost.SelectedPanel = fifthHost;
	}
	private void OnSideSelectionChanged(object sender, PanelsHost.HostedPanelEventArgs e)
	{
		RefreshPreview();
	}
	private void OnNoOpClicked(object sender, EventArgs e)
	{
	}
	private void OnShowTrackerToggled(object sender, EventArgs e)
	{
		// The assignment chain runs right to left. The menu item's checked state is stored in
		// Settings.ShowTracker and then copied to imageBox.ShowImageTracker.
		imageBox.ShowImageTracker = recentMenuItem.Checked = Settings.ShowTracker = recentMenuItem.Checked;
	}
	private void OnTransformToggled(object sender, EventArgs e)
	{
		imageBox.AllowSelectionTransform = !imageBox.AllowSelectionTransform;
	}
	private void OnTransformMenuChecked(object sender, EventArgs e)
	{
		// Copies imageBox's current transform state to the menu check mark and to Settings.
		Settings.EditSelectionMode = pluginMenuItem.Checked = imageBox.AllowSelectionTransform;
	}
	private void OnTransformButtonToggled(object sender, EventArgs e)
	{
		imageBox.AllowSelectionTransform = !imageBox.AllowSelectionTransform;
	}
	private void OnHistogramShown(object sender, EventArgs e)
	{
		UpdateHistogram();
	}
	private void UpdateHistogram()
	{
		// The histogram receives the image only while its panel is visible, but the visibility is
		// saved either way.
		if (histogramPanel.Visible)
			histogramControl.Image = imageBox.Image;
		Settings.ShowHistogram = histogramPanel.Visible;
	}
	private void OnChannelChanged(object sender, EventArgs e)
	{
		// Builds a flag set from the check boxes, with gridCheck contributing Red. For example,
		// gridCheck plus blueCheck give Red | Blue, and no checks leave None.
		ImageHistogram.Channels channels = ImageHistogram.Channels.None;
		if (gridCheck.Checked)
			channels |= ImageHistogram.Channels.Red;
		if (greenCheck.Checked)
			channels |= ImageHistogram.Channels.Green;
		if (blueCheck.Checked)
			channels |= ImageHistogram.Channels.Blue;
		if (alphaCheck.Checked)
			channels |= ImageHistogram.Channels.Alpha;
		histogramControl.Channel = channels;
	}
	private void OnHistogramRequested(object sender, EventArgs e)
	{
		UpdateHistogram();
	}
	private void RefreshTrackerMenu()
	{
		histogramMenuItem.Checked = Settings.ShowHistogram;
	}
	private void OnPaintOverlay(object sender, PaintEventArgs e)
	{
		// Drawn only when the histogram setting is on and both overlayBitmap and displayName2 are
		// set. The image sits at the top right, 5 pixels plus the scroll bar width in from the
		// edge.
		if (Settings.ShowHistogram && overlayBitmap != null && displayName2 != null)
		{
			Bitmap overlay = ImageResources.GetImage36();
			Point location = new Point(imageBox.Width - overlay.Width - 0x5 - SystemInformation.VerticalScrollBarWidth, 0);
			e.Graphics.DrawImageUnscaled(overlay, location);
			// The StringFormat is created on the first paint and then reused. It centers
			// displayName2 in a box 5 pixels shorter than the overlay image.
			if (textFormat == null)
			{
				textFormat = new StringFormat();
				textFormat.Alignment = StringAlignment.Center;
				textFormat.LineAlignment = StringAlignment.Center;
			}
			Rectangle bounds = new Rectangle(location, new System.Drawing.Size(overlay.Width, overlay.Height - 0x5));
			e.Graphics.DrawString(displayName2, this.Font, Brushes.DimGray, bounds, textFormat);
			overlay = null;
		}
	}
	private void OnMailClicked(object sender, EventArgs e)
	{
		MailImage();
	}
	bool ConfirmAction(string message)
	{
		return PromptSaveChanges(message, AppMessages.xEditorFile_SaveChangesQuestion);
	}
	/// <summary>
	/// Asks only when the image is modified. Yes saves in place and continues, No continues without
	/// saving, and Cancel returns false so the caller aborts. An unmodified image returns true.
	/// </summary>
	bool PromptSaveChanges(string message, string caption)
	{
		if (IsModified())
		{
			DialogResultType answer = MsgBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, this);
			if (answer == DialogResultType.Yes)
				SaveImageInPlace();
			else if (answer == DialogResultType.Cancel)
				return false;
		}
		return true;
	}
	private void MailImage()
	{
		if (!ConfirmAction(AppMessages.xEditorFile_MailQuestion))
			return;
		ImageMailer.SendImages(currentFilePath, this, false, IsSaveAllowed());
	}
	private void OnAddonsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		MainApplication.OpenAddonsLink(this);
	}
	private void OnAddonsLinkActivated(object sender, LinkLabelLinkClickedEventArgs e)
	{
		MainApplication.OpenAddonsLink(this);
	}
	private void OnMainHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.Toolbox);
	}
	private void OnImageHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.Toolbox);
	}
	private void OnExportHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.PhotoFiltering);
	}
	private void OnSettingsHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.EditorCommands);
	}
	private void OnViewHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.Toolbox);
	}
	private void OnPrintHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.PhotoFiltering);
	}
	private void OnEditHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.PhotoFiltering);
	}
	private void OnFileHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.PhotoFiltering);
	}
	private void OnOptionsHelpRequested(object sender, HelpEventArgs e)
	{
		MainApplication.ShowHelp(this, ApplicationHelpTopics.EditorCommands);
	}
	private void OnBackupClicked(object sender, EventArgs e)
	{
		if (!ConfirmAction(AppMessages.xEditorFile_BackupQuestion))
			return;
		MainApplication.ShowBackupDialog(this, new string[] { currentFilePath });
	}
	private void OnShowPreviewClicked(object sender, EventArgs e)
	{
		ActivatePreview();
	}
	private void OnHistogramClosed(object sender, EventArgs e)
	{
		histogramPanel.Visible = false;
	}
	private void OnResetViewClicked(object sender, EventArgs e)
	{
		ActivatePreview();
		imageBox.Deselect();
		// FitImageOnOpen is set to the opposite of ShowHistogram before the image is shown again
		// without fitting.
		Settings.FitImageOnOpen = !Settings.ShowHistogram;
		DisplayImage(currentBitmap);
		ShowPreviewImage();
		imageBox.Fit(AdvancedPictureBox.FitTypes.FitNo);
	}
	private void OnShareMenuClicked(object sender, EventArgs e)
	{
		ShareCurrentFile();
	}
	private void OnMailMenuClicked(object sender, EventArgs e)
	{
		MailImage();
	}
	private void OnSaveClicked(object sender, EventArgs e)
	{
		SaveImageInPlace();
	}
	private void OnSaveAsClicked(object sender, EventArgs e)
	{
		SaveImageAs();
	}
	private void OnCloseClicked(object sender, EventArgs e)
	{
		CloseImage(false);
	}
	private void OnResizeClicked(object sender, EventArgs e)
	{
		ShowSelectionDialog();
	}
	private void OnFilterPanelSelected(object sender, EventArgs e)
	{
		mainPanelsHost.SelectedPanel = toolsPanel;
		rightHost.SelectedPanel = filterPanel;
		RefreshPreview();
	}
	private void OnRotatePanelSelected(object sender, EventArgs e)
	{
		mainPanelsHost.SelectedPanel = toolsPanel;
		rightHost.SelectedPanel = rotatePanel;
		RefreshPreview();
	}
	private void OnResizePanelSelected(object sender, EventArgs e)
	{
		mainPanelsHost.SelectedPanel = toolsPanel;
		rightHost.SelectedPanel = resizePanel;
		RefreshPreview();
	}
}
