using System.Drawing;

namespace Dranefen.ImagingManagement
{
	/// <summary>
	/// Provides a <see cref="ManagedImage"/> that can be updated.
	/// </summary>
	public sealed class ReadWriteManagedImage : ManagedImage
	{
		public ReadWriteManagedImage(string imagePath, IImageConsumer consumer)
			: base(consumer, imagePath, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read)
		{
		}

		/// <summary>
		/// Overrides the <see cref="ManagedImage.Attach"/> method to make sure that when a new
		/// attachment is made the current attachment is released.
		/// </summary>
		public override void Attach(IImageConsumer consumer)
		{
			// When a consumer is attached, the first is asked to release its image and
			// is then dropped before the new one is attached.
			if(Consumers.Count > 0)
			{
				Consumers[0].TryReleaseImage(false);
				Release(Consumers[0],true,false);
			}
			base.Attach(consumer);
		}
		/// <summary>
		/// Replaces the image data in place, so attached consumers keep the same managed image.
		/// </summary>
		public void Update(Bitmap newImage)
		{
			LoadFromBitmap(newImage);
		}
	}
}
