using System;
using System.Windows.Forms;

using Dranefen.Global;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface.Artwork;
using VisionsPhotoEditor;

/// <summary>
/// The editor's plugins: the filter and artwork tabs and the processors that preview the chosen
/// plugin on the image.
/// </summary>
public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
	/// <summary>
	/// Creates the preview processors, joined to the panel's progress handlers, and lists the
	/// filters of the plug-in folder in the filter tab and its artwork in the artwork tab.
	/// </summary>
	private void InitializePlugins()
	{
		filterProcessor = new FilterProcessor();
		filterProcessor.FilterInitializing += new EventHandler(ShowProgressIndicator);
		filterProcessor.FilterStarted += new EventHandler(OnFilterStarted);
		filterProcessor.FilterProgress += new EventHandler<ProgressEventArgs>(OnFilterProgress);
		filterProcessor.FilterFinalizing += new EventHandler(OnFilterStopping);
		filterProcessor.FilterCompleted += new EventHandler(OnFilterCompleted);
		filterProcessor.FilterAborted += new EventHandler(OnFilterStopped);

		artworkProcessor = new ArtworkProcessor();
		artworkProcessor.ArtworkStarted += new EventHandler(OnArtworkStarted);
		artworkProcessor.ArtworkProgress += new EventHandler<ProgressEventArgs>(OnArtworkProgress);
		artworkProcessor.ArtworkStepStarted += new EventHandler<ArtworkStepEventArgs>(OnArtworkStep);
		artworkProcessor.ArtworkStepProgress += new EventHandler<ArtworkStepProgressEventArgs>(OnArtworkStepProgress);
		artworkProcessor.ArtworkStepFinished += new EventHandler<ArtworkStepEventArgs>(OnArtworkStepCompleted);
		artworkProcessor.ArtworkFinished += new EventHandler(OnArtworkCompleted);
		artworkProcessor.ArtworkAborted += new EventHandler(OnArtworkStopped);

		// Without an image the thumbnails are left blank; UpdatePreviewPanel draws them.
		fourthState.LoadPlugins(PluginsManager.FilteringPlugins, null, false);
		thirdState.LoadPlugins(PluginsManager.ArtworkPlugins, null, false);
	}

	/// <summary>
	/// Applies the previewed artwork to a copy of the image (within the selection) anew, in
	/// ArtworkProgressForm, which shows its steps as they run; the copy becomes resultImage. A
	/// filter's preview is its result as it is.
	/// </summary>
	/// <returns>False when the artwork was cancelled or failed.</returns>
	private bool ApplyArtwork()
	{
		if (!(activePlugin is ArtworkPluginBase))
		{
			return true;
		}

		using (ArtworkProgressForm form = new ArtworkProgressForm(CloneImage(currentBitmap), activePlugin as ArtworkPluginBase, pluginParameters, GetSelectionRectangles()))
		{
			if (form.ShowDialog(this) != DialogResult.OK)
			{
				return false;
			}

			resultImage = form.ResultImage();
			return true;
		}
	}
}
