using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// Concrete class that provides a common interface for image manipulation.
	/// It also wraps all the unsafe code required for C# manipulation to take place.
	/// </summary>
	public sealed class Surface : ICloneable, IDisposable
	{
		Bitmap			m_Bitmap;
		BitmapData		m_BitmapData;

		int				m_Width;
		int				m_Height;
		Size			m_Size;
		int				m_Length;
		
		unsafe byte*	m_Points;

		Rectangle		m_Bounds;
		Rectangle		m_BoundingBox;

		int				m_PixelsCount;

		bool			m_ReadOnly;

		/// <summary>
		/// Number of bytes per pixel on a 32bbp surface.
		/// </summary>
		public static int BitsPerPixel = 4;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="bitmap">The bitmap to use as the surface.</param>
		/// <param name="boundingBox">The surface bounding box.</param>
		/// <param name="readOnly">True if the surface is Read-Only; false if not.</param>
		public Surface(Bitmap bitmap, Rectangle boundingBox, bool readOnly)
		{
			if(bitmap == null)
			{
				throw new ArgumentNullException("bitmap");
			}

			// An empty box means the whole bitmap; otherwise it is clipped to the image, e.g.
			// (-5,-5,20,20) on a 10x10 bitmap gives (0,0,10,10).
			m_BoundingBox = boundingBox == Rectangle.Empty ? new Rectangle(0, 0, bitmap.Width, bitmap.Height) : Rectangle.FromLTRB(Math.Max(boundingBox.Left, 0),
																															  Math.Max(boundingBox.Top, 0),
																															  Math.Min(boundingBox.Right, bitmap.Width),
																															  Math.Min(boundingBox.Bottom, bitmap.Height));

			m_Bitmap = bitmap;
			m_ReadOnly = readOnly;
			
			LoadInfo();
			// LoadInfo must run first: it sets the bounds that LockBits uses.
			LockSurface();
		}

		/// <summary>
		/// Ctor for a writable surface.
		/// </summary>
		public Surface(Bitmap bitmap, Rectangle boundingBox) : this(bitmap, boundingBox, false)
		{
		}

		/// <summary>
		/// Gets a series of permanent bytes pointing to the pixels's colors at a given point.
		/// </summary>
		/// <param name="x">The requested point x coordinate.</param>
		/// <param name="y">The requested point y coordinate.</param>
		/// <param name="alpha">The variable where the pointer to the alpha byte will be stored.</param>
		/// <param name="red">The variable where the pointer to the red byte will be stored.</param>
		/// <param name="green">The variable where the pointer to the green byte will be stored.</param>
		/// <param name="blue">The variable where the pointer to the blue byte will be stored.</param>
		public unsafe void GetPixelColors(int x, int y, out byte* alpha, out byte* red, out byte* green, out byte* blue)
		{
			// Rows are Stride bytes apart, which can exceed Width*4; pixels are stored as blue,
			// green, red, alpha. No bounds check is made.
			byte* bytes = m_Points + y * m_BitmapData.Stride + x * BitsPerPixel;

			// The pointers are valid only while the surface is locked; after ReleaseSurface, Clone
			// or Dispose they dangle.
			alpha = bytes + 3;
			red = bytes + 2;
			green = bytes + 1;
			blue = bytes;
		}

		/// <summary>
		/// Gets a series of permanent bytes pointing to the pixels's colors at a given point.
		/// </summary>
		/// <param name="x">The requested point x coordinate.</param>
		/// <param name="y">The requested point y coordinate.</param>
		/// <param name="red">The variable where the pointer to the red byte will be stored.</param>
		/// <param name="green">The variable where the pointer to the green byte will be stored.</param>
		/// <param name="blue">The variable where the pointer to the blue byte will be stored.</param>
		public unsafe void GetPixelColors(int x, int y, out byte* red, out byte* green, out byte* blue)
		{
			byte* bytes = m_Points + y * m_BitmapData.Stride + x * BitsPerPixel;

			red = bytes + 2;
			green = bytes + 1;
			blue = bytes;
		}

		/// <summary>
		/// Gets a permanent pointer of type byte pointing to the area of a pixel.
		/// </summary>
		/// <param name="x">The pixel x-coordinate.</param>
		/// <param name="y">The pixel y-coordinate.</param>
		/// <returns>Permanent pointer of the pixel area.</returns>
		public unsafe byte* GetPixelPointerAsByte(int x, int y)
		{
			return this.m_Points + y * this.m_BitmapData.Stride + x * BitsPerPixel;
		}

		/// <summary>
		/// Gets a permanent pointer of type int pointing to the area of a pixel.
		/// </summary>
		/// <param name="x">The pixel x-coordinate.</param>
		/// <param name="y">The pixel y-coordinate.</param>
		/// <returns>Permanent pointer of the pixel area.</returns>
		public unsafe int* GetPixelPointerAsInt(int x, int y)
		{
			// One int read or write moves all four channels of a pixel at once.
			return (int*)(m_Points + y * m_BitmapData.Stride + x * BitsPerPixel);
		}

		/// <summary>
		/// Draws another surface on top of this surface.
		/// </summary>
		/// <param name="source">The source surface.</param>
		/// <remarks>
		/// The dimensions for both surfaces must be exactly equal.
		/// </remarks>
		public unsafe void DrawSurface(Surface source)
		{
			if(m_ReadOnly)
			{
				throw new Exception("DrawSurface method is not allowed on a Read-Only surface.");
			}

			// Rectangles are compared by value, so two surfaces with equal boxes and sizes
			// qualify.
			if(source.BoundingBox != this.m_BoundingBox || source.Bounds != this.m_Bounds)
			{
				throw new Exception("DrawSurface method cannot be called if the source bounds and the target bounds are not equal.");
			}

			// Copies the whole bitmap area, not only the bounding box.
			int xMax = source.Bounds.Right;
			int yMax = source.Bounds.Bottom;

			for (int x = source.Bounds.Left; x < xMax; x++)
			{
				for (int y = source.Bounds.Top; y < yMax; y++)
				{
					*this.GetPixelPointerAsInt(x, y) = *source.GetPixelPointerAsInt(x, y);
				}
			}
		}

		/// <summary>
		/// Gets the total lenght of the surface's area.
		/// </summary>
		public int Length
		{
			get
			{
				return m_Length;
			}
		}

		/// <summary>
		/// Gets the surface's size.
		/// </summary>
		public Size Size
		{
			get
			{
				return m_Size;
			}
		}

		/// <summary>
		/// Gets the surface's width.
		/// </summary>
		public int Width
		{
			get
			{
				return m_Width;
			}
		}

		/// <summary>
		/// Gets the surface's height.
		/// </summary>
		public int Height
		{
			get
			{
				return m_Height;
			}
		}
		
		/// <summary>
		/// Gets the surface's bounds.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return m_Bounds;
			}
		}

		/// <summary>
		/// Gets the surface's pixel format.
		/// </summary>
		public PixelFormat PixelFormat
		{
			get
			{
				return PixelFormat.Format32bppArgb;
			}
		}

		/// <summary>
		/// Gets the surface's bounding box.
		/// </summary>
		public Rectangle BoundingBox
		{
			get
			{
				return m_BoundingBox;
			}
		}

		/// <summary>
		/// Gets a value indicating if the surface is ready to be manipulated.
		/// </summary>
		public bool Ready
		{
			get
			{
				// False after ReleaseSurface or Dispose; the pixel pointers must not be used then.
				return m_Bitmap != null && m_BitmapData != null;
			}
		}

		/// <summary>
		/// Gets the total number of pixels in this surface.
		/// </summary>
		public int PixelsCount
		{
			get
			{
				return m_PixelsCount;
			}
		}

		#region ICloneable

		object System.ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Clones the surface and return a Read-Only instance.
		/// </summary>
		/// <returns>A cloned surface.</returns>
		public Surface CloneAsReadOnly()
		{
			return Clone(true);
		}

		/// <summary>
		/// Clones the surface.
		/// </summary>
		/// <returns>A cloned surface.</returns>
		public Surface Clone()
		{
			return Clone(false);
		}

		/// <summary>
		/// Clones the surface.
		/// </summary>
		/// <param name="readOnly">Determines if the cloned instance should be
		/// a Read-Only instance.</param>
		/// <returns>A cloned surface.</returns>
		private Surface Clone(bool readOnly)
		{
			// Ensure the reference is unlocked
			UnlockBitmap();

			// Create the bitmap
			Bitmap clonedImage = new Bitmap(m_Width, m_Height, PixelFormat.Format32bppArgb);

			// Obtain acces to the image, so the cloned image has all the same data as the original image
			Graphics g = Graphics.FromImage(clonedImage);

			// Draw the image
			g.DrawImage(m_Bitmap, m_Bounds, m_Bounds, GraphicsUnit.Pixel);	

			// Dispose the image access
			g.Dispose();
			// The clone is drawn from an unlocked bitmap, which is why the lock is dropped above
			// and taken again below.
			g = null;

			// Build the surface
			Surface resSurface = new Surface(clonedImage, m_Bounds, readOnly);

			// Lock the data
			LockSurface();

			// Return the cloned surface
			return resSurface;
		}
		#endregion

		/// <summary>
		/// Unlocks the surface.
		/// </summary>
		public void ReleaseSurface()
		{
			UnlockBitmap();			
		}

		#region IDisposable

		public void Dispose()
		{
			UnlockBitmap();

			if(m_Bitmap != null)
			{
				m_Bitmap.Dispose();
			}

			m_Bitmap = null;
		}

		#endregion IDisposable

		#region Bitmap Locking
		private void UnlockBitmap()
		{
			if(m_Bitmap != null && m_BitmapData != null)
			{
				m_Bitmap.UnlockBits(m_BitmapData);
			}

			m_BitmapData = null;
		}

		/// <summary>
		/// Locks the surface and gets an unmanaged pointer to the image itself,
		/// plus any other information this object contains.
		/// </summary>
		public unsafe void LockSurface()
		{
			// Locks the whole image; calling again without unlocking makes LockBits throw because
			// the bitmap is already locked.
			m_BitmapData = m_Bitmap.LockBits(m_Bounds,
											m_ReadOnly ? ImageLockMode.ReadOnly : ImageLockMode.ReadWrite,
											PixelFormat.Format32bppArgb);

			// Scan0 stays valid only until UnlockBits, so m_Points is in step with m_BitmapData.
			m_Points = (byte*)m_BitmapData.Scan0;
		}
		#endregion Bitmap Locking

		/// <summary>
		/// Loads the information based on the Bitmap object.
		/// </summary>
		private void LoadInfo()
		{
			m_Width = m_Bitmap.Width;
			m_Height = m_Bitmap.Height;
			m_Size = new Size(m_Width, m_Height);
			m_Bounds = new Rectangle(0, 0, m_Width, m_Height);
			// Example: a 100x50 image gives 100*50*4 = 20000 bytes; row padding in Stride is not
			// counted.
			m_Length = m_Width * m_Height * BitsPerPixel;
			m_PixelsCount = m_Width * m_Height;
		}
	}
}
