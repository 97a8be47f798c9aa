/*
 * Typed list of Bitmap objects built on CollectionBase. Disposing the collection disposes each
 * non-null bitmap it holds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace Dranefen.Thumbnails
{
	public sealed class BitmapCollection : CollectionBase, IDisposable
	{
		public Bitmap this [int index]
		{
			get
			{
				return (Bitmap)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
	
		public void Add(Bitmap bitmap)
		{
			int index = List.Add(bitmap);
		}
		public void Remove(Bitmap bitmap)
		{
			List.Remove(bitmap);
		}

		#region IDisposable Members

		/// <summary>
		/// The bitmaps are disposed but stay in the list, so Count and the indexer still return
		/// them afterwards.
		/// </summary>
		public void Dispose()
		{
			Bitmap bitmap = null;
			foreach(Bitmap innerBitmap in this)
			{
				bitmap = innerBitmap;
				if(bitmap == null)
				{
					continue;
				}
				bitmap.Dispose();
			}
		}

		#endregion
	}
}
