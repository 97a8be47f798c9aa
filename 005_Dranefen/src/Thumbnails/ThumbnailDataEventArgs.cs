/*
 * Event data carrying one ThumbnailData instance, set at construction and read-only afterwards.
 */
using System;

namespace Dranefen.Thumbnails
{
	public class ThumbnailDataEventArgs: EventArgs
	{
		private ThumbnailData _thumbnailData;

		public ThumbnailDataEventArgs(ThumbnailData thumbnailData)
		{
			_thumbnailData = thumbnailData;
		}
		public ThumbnailData ThumbnailData
		{
			get
			{
				return _thumbnailData;
			}
		}
	}
}
