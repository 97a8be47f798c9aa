namespace Dranefen.Thumbnails
{
	/// <summary>
	/// How ThumbnailCreator fits an image into the thumbnail size. The values follow
	/// PictureBox.ImageFitTypes (003); the other names used by callers are aliases of these modes.
	/// </summary>
	public enum ThumbnailFitTypes
	{
		/// <summary>Stretched to exactly the thumbnail size.</summary>
		StretchToFit = 0,
		/// <summary>Fills the thumbnail, cropping what sticks out (aligned as set).</summary>
		FitWithoutStretch = 1,
		/// <summary>Scaled to fit inside the thumbnail, keeping its proportions.</summary>
		ProportionalFit = 2,
		/// <summary>Drawn at its own size (aligned as set).</summary>
		NoResize = 3,
		/// <summary>Like ProportionalFit, but an image smaller than the thumbnail is not enlarged.</summary>
		DownscaleOnly = 4,

		Fit = ProportionalFit,
		FitImage = ProportionalFit,
		FitInside = ProportionalFit,
		FitProportional = ProportionalFit,
		Resize = StretchToFit,
		ZoomAndCut = FitWithoutStretch,
		NoGrow = DownscaleOnly,
		NoUpscaling = DownscaleOnly
	}
}
