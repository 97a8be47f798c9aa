/*
 * Wraps a list of GraphicImage objects. Unless it is built as a selection list, it reports each
 * add, remove and clear to its holder through OnAdd, OnRemove and OnClear. The reposition flag is
 * passed to the holder and defaults to true. A selection list only tracks images: it never calls
 * the holder, and Clear(true) does not dispose its images. Indexed reads, IndexOf, Contains and
 * enumeration go straight to the inner list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Dranefen.GUI
{
	public sealed class GraphicImagesList : IEnumerable<GraphicImage>
	{
		private readonly List<GraphicImage> list = new List<GraphicImage>();
		/// <summary>
		/// Set once in the constructor. When true, every holder notification and the disposal in
		/// Clear(true) are skipped.
		/// </summary>
		private readonly bool isSelection;
		private readonly IGraphicImagesListHolder parent;

		public GraphicImagesList(IGraphicImagesListHolder parent, bool isSelection)
		{
			this.parent = parent;
			this.isSelection = isSelection;
		}

		public GraphicImage this[int index]
		{
			get { return this.list[index]; }
		}

		public IGraphicImagesListHolder Parent
		{
			get { return this.parent; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		public int Add(GraphicImage image)
		{
			return Add(image, true);
		}

		public int Add(GraphicImage image, bool reposition)
		{
			this.list.Add(image);

			if (!isSelection)
				Parent.OnAdd(image, reposition);

			// The image was appended, so its index is the last one: adding to a list of two
			// returns 2.
			return list.Count-1;
		}

		public void Insert(int index, GraphicImage image)
		{
			Insert(index, image, true);
		}

		public void Insert(int index, GraphicImage image, bool reposition)
		{
			this.list.Insert(index, image);

			if (!isSelection)
				Parent.OnAdd(image, reposition);
		}

		public void Remove(GraphicImage image)
		{
			Remove(image, true);
		}

		public void Remove(GraphicImage image, bool reposition)
		{
			// The holder is called whether or not the image was found.
			bool removed = this.list.Remove(image);
			
			if (!isSelection)
				Parent.OnRemove(image, reposition);
		}

		public void RemoveAt(int index)
		{
			RemoveAt(index, true);
		}

		public void RemoveAt(int index, bool reposition)
		{
			// The image is read before removal so it can be passed to the holder. An out-of-range
			// index throws here, before the list changes.
			GraphicImage image = this.list[index];
			this.list.RemoveAt(index);

			if (!isSelection)
				Parent.OnRemove(image, reposition);
		}

		public void Clear()
		{
			// The parameterless form leaves the images undisposed.
			Clear(false);
		}

		public void Clear(bool disposeImages)
		{
			// Disposal runs before the list is emptied, while the images can still be reached from
			// here.
			if (disposeImages)
			{
				if (!isSelection)
					DisposeImages();
			}

			this.list.Clear();

			if (!isSelection)
				Parent.OnClear();
		}

		public int IndexOf(GraphicImage image)
		{
			return this.list.IndexOf(image);
		}

		public bool Contains(GraphicImage image)
		{
			return this.list.Contains(image);
		}

		public void DisposeImages()
		{
			foreach (GraphicImage image in this.list)
				Dranefen.General.Memory.DisposeObject(image);
		}

		#region IEnumerable<GraphicImage> Members

		public IEnumerator<GraphicImage> GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#endregion
	}
}
