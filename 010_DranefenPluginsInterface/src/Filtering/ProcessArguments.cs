using System;
using System.Drawing;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// Contains information about the image that is being processed.
	/// </summary>
	public sealed class ProcessArguments
	{
		int				m_RunningThreads;
		Rectangle		m_BoundingBox;
		Rectangle[]		m_Bounds;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="bounds">The region(s) that should be modified.</param>
		/// <param name="runningThreads">The number of running threads.</param>
		public ProcessArguments(Rectangle[] bounds, int runningThreads)
		{
			// The array is kept by reference, so later changes by the caller alter Bounds but not
			// the box computed below.
			m_Bounds = bounds;
			m_BoundingBox = GetBoundingBox(bounds);
			m_RunningThreads = runningThreads;
		}

		/// <summary>
		/// Gets the region(s) that should be modified.
		/// </summary>
		public Rectangle[] Bounds
		{
			get
			{
				return m_Bounds;
			}
		}

		/// <summary>
		/// Gets a rectangle that contains all of the regions on this
		/// instance.
		/// </summary>
		public Rectangle BoundingBox
		{
			get
			{
				return m_BoundingBox;
			}
		}

		/// <summary>
		/// Gets the number of threads that are running.
		/// </summary>
		public int RunningThreads
		{
			get
			{
				return m_RunningThreads;
			}
		}

		private Rectangle GetBoundingBox(Rectangle[] rects)
		{
			// A null or empty array gives Rectangle.Empty, which the Surface constructor reads as
			// the whole bitmap.
			if(rects == null || rects.Length == 0)
			{
				return Rectangle.Empty;
			}
			else if(rects.Length == 1)
			{
				return rects[0];
			}
			else
			{
				// Example: (0,0,10,10) and (20,5,10,10) give left 0, top 0, right 30, bottom 15,
				// i.e. (0,0,30,15).
				int minY = rects[0].Top;
				int minX = rects[0].Left;
				int maxY = rects[0].Bottom;
				int maxX = rects[0].Right;

				for(int i = 1; i < rects.Length; i++)
				{
					if(rects[i].Top < minY)
					{
						minY = rects[i].Top;
					}

					if(rects[i].Left < minX)
					{
						minX = rects[i].Left;
					}

					if(rects[i].Bottom > maxY)
					{
						maxY = rects[i].Bottom;
					}

					if(rects[i].Right > maxX)
					{
						maxX = rects[i].Right;
					}
				}

				return Rectangle.FromLTRB(minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Gets a value indicating if a point within the surface's bounding
		/// box is inside a region.
		/// </summary>
		/// <param name="x">The point x coordinate.</param>
		/// <param name="y">The point y coordinate.</param>
		/// <returns>True if the point is contained in a region; false if not.</returns>
		public bool IsPointInRegion(int x, int y)
		{
			bool isInRegion = false;

			// Stops at the first containing region; Contains excludes the right and bottom edges.
			// Throws if the array was null.
			for(int i = 0; i < m_Bounds.Length && !isInRegion; isInRegion = m_Bounds[i].Contains(x, y), i++);

			return isInRegion;
		}
	}
}
