/*
 * Adds an integer progress value, fixed at construction, to the ThumbnailData event data.
 */
using System;

namespace Dranefen.Thumbnails
{
	public class ThumbnailDataProgressEventArgs: ThumbnailDataEventArgs
	{
		private int _progress;

		public ThumbnailDataProgressEventArgs(ThumbnailData thumbnailData, int progress)
			:base(thumbnailData)
		{
			_progress = progress;
		}
		public int Progress
		{
			get
			{
				return _progress;
			}
		}
	}
}
