/*
 * Holds the settings ThumbnailCreator reads when it renders a thumbnail: target size, fit and
 * alignment, background brush, interpolation and overlay patterns. Patterns are rendered once at
 * this object's Size through ThumbnailCreator and kept in Patterns. FromImage then stretches them
 * over each thumbnail it draws.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using Dranefen.General;

namespace Dranefen.Thumbnails
{
	#region Main Class

	public sealed class ThumbnailAttributes
	{
		#region Fields
		public bool UseNearestNeighborIfSmaller;
		public Size Size = new Size(128,128);
		public ThumbnailFitTypes FitType = ThumbnailFitTypes.ProportionalFit;
		public VerticalAlignmentTypes VerticalAlignment =	VerticalAlignmentTypes.Center;
		public HorizontalAlignmentTypes HorizontalAlignment = HorizontalAlignmentTypes.Center;
		public Brush BackgroundBrush = new SolidBrush(Color.White);
		public BitmapCollection Patterns = new BitmapCollection();
		/// <summary>
		/// Holds the pattern file paths already loaded; FastAddPattern skips any path found here.
		/// </summary>
		private string[] _patternsPaths = new string[0];
		public InterpolationMode InterpolationMode = InterpolationMode.High;
		/// <summary>
		/// When this is false and FitType is ProportionalFit, FromImage shrinks the canvas to the
		/// image's aspect ratio instead of padding it.
		/// </summary>
		public bool LeaveEmptyRegions = true;
		#endregion

		#region Constructors

		public ThumbnailAttributes()
		{
		}
		public ThumbnailAttributes(Size size, ThumbnailFitTypes fitType)
		{
			this.Size = size;
			this.FitType = fitType;
		}
		#endregion

		#region Methods
		public void FastAddPattern(string patternPath)
		{
			ThumbnailAttributes attr = new ThumbnailAttributes();
			FastAddPattern(patternPath, attr);
		}
		public void FastAddPattern(string patternPath, ThumbnailAttributes patternAttributes)
		{
			if(Array.IndexOf(_patternsPaths, patternPath) >= 0)
			{
				return;
			}
			// The caller's attributes object is changed here. The pattern is sized to this
			// thumbnail and drawn with no background fill, so its transparent parts stay
			// transparent.
			patternAttributes.Size = Size;
			patternAttributes.BackgroundBrush = null;

			Bitmap pattern = ThumbnailCreator.FromFile(patternPath, patternAttributes);
			if(pattern == null)
			{
				return;
			}

			// A path whose file failed to load is not recorded, so a later call tries it again.
			Array.Resize(ref _patternsPaths, _patternsPaths.Length + 1);
			_patternsPaths[_patternsPaths.Length - 1] = patternPath;

			Patterns.Add(pattern);
		}
		public void FastAddPattern(Bitmap patternBitmap)
		{
			ThumbnailAttributes attr = new ThumbnailAttributes();
			FastAddPattern(patternBitmap, attr);
		}
		public void FastAddPattern(Bitmap patternBitmap, ThumbnailAttributes patternAttributes)
		{
			patternAttributes.Size = Size;
			patternAttributes.BackgroundBrush = null;

			Patterns.Add(ThumbnailCreator.FromImage(patternBitmap, patternAttributes));
		}
		public void ClearPatterns()
		{
			Patterns.Clear();
			_patternsPaths = new string[0];
		}
		#endregion
	}
	#endregion
}
