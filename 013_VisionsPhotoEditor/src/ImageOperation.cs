using System;
using System.Drawing;

/// <summary>
/// One step of the batch and quick commands that FileProcessingForm runs on each image
/// (RotateFlipOperation, ResizeOperation, ModeDescription, ImageSaveTarget).
/// </summary>
public abstract class ImageOperation
{
	/// <summary>
	/// Whether the step can run on the images it is given.
	/// </summary>
	public virtual Boolean IsSupported
	{
		get { return true; }
	}

	/// <summary>
	/// Changes the bitmap of the file named by <paramref name="hash"/>; the reference may be
	/// replaced. A step that leaves the pixels as they are (an export target) keeps this default.
	/// </summary>
	/// <returns>False when the step failed on this image.</returns>
	public virtual Boolean Apply(String hash, ref Bitmap image)
	{
		return true;
	}

	/// <summary>
	/// The name under which the result of the step is known; the input unless a step renames it.
	/// </summary>
	public virtual String Identity(String bimap)
	{
		return bimap;
	}
}
