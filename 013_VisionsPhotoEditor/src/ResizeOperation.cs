using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.Thumbnails;

/// <summary>
/// Step of the quick commands that resizes each image: fitted into a fixed size (keeping its
/// proportions), scaled by a factor, or fitted automatically into the screen's size.
/// </summary>
public sealed class ResizeOperation : ImageOperation
{
	private Size _fitSize;
	private float _factor;

	/// <summary>
	/// Fits each image automatically into the size of the primary screen.
	/// </summary>
	public ResizeOperation()
		: this(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height)
	{
	}

	/// <summary>
	/// Scales each image by the factor, e.g. 0.5 for half its size.
	/// </summary>
	public ResizeOperation(float factor)
	{
		_factor = factor;
	}

	/// <summary>
	/// Fits each image into width x height, keeping its proportions.
	/// </summary>
	public ResizeOperation(int width, int height)
	{
		_fitSize = new Size(width, height);
	}

	public override Boolean Apply(String hash, ref Bitmap image)
	{
		ThumbnailAttributes attributes;

		if (_factor > 0f)
		{
			Size size = new Size(Math.Max(1, (int)Math.Round(image.Width * _factor)), Math.Max(1, (int)Math.Round(image.Height * _factor)));
			attributes = new ThumbnailAttributes(size, ThumbnailFitTypes.StretchToFit);
		}
		else
		{
			attributes = new ThumbnailAttributes(_fitSize, ThumbnailFitTypes.ProportionalFit);
			attributes.LeaveEmptyRegions = false;
		}

		attributes.BackgroundBrush = null;
		Bitmap resized = ThumbnailCreator.FromImage(image, attributes);

		if (resized == null)
		{
			return false;
		}

		image.Dispose();
		image = resized;
		return true;
	}
}
