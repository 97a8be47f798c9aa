using System;

/// <summary>
/// Thrown by PhotoUploadControl when a photo is to be replaced on an account that is not a pro
/// account; only pro accounts may replace photos.
/// </summary>
internal sealed class ProAccountRequiredException : Exception
{
	public ProAccountRequiredException()
		: base("Replacing a photo needs a pro account.")
	{
	}
}
