/*
 * Holds the four state bitmaps of a drawn button; its size is read from Normal, and Dispose
 * releases all four through Memory.DisposeObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;

namespace Dranefen.GUI
{
	public struct GraphicButton : IDisposable
	{
		public Bitmap Normal;
		public Bitmap Hover;
		public Bitmap Active;
		public Bitmap Disabled;

		/// <summary>
		/// Normal must be set before any size is read.
		/// </summary>
		public Size Size
		{
			get { return this.Normal.Size; }
		}

		public int Height
		{
			get { return this.Normal.Height; }
		}

		public int Width
		{
			get { return this.Normal.Width; }
		}
		
		public void Dispose()
		{
			Memory.DisposeObject(this.Normal);
			Memory.DisposeObject(this.Hover);
			Memory.DisposeObject(this.Active);
			Memory.DisposeObject(this.Disabled);
		}
	}
}
