/*
 * Runs a separable convolution in place on the target surface, in two passes with a barrier
 * between them. FastConvolutionMatrix holds the two 1-D kernels, normalized on creation.
 * FastConvolutionParameters, prepared in PreProcess, owns the float buffers, the row scans to
 * pre-filter and a ManualResetEvent that serves as the barrier. Each thread filters along x from
 * the target into the buffers and waits in Done for the others. It then filters the buffers along
 * y, adds the bias and writes clamped bytes back. PostProcess releases any waiters and the
 * buffers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using Dranefen.Imaging;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	#region FastConvolutionMatrix

	public struct FastConvolutionMatrix
	{
		public int Length;
		public float[] VerticalMatrixArray;
		public float[] HorizontalMatrixArray;
		public float Bias;

		/// <summary>
		/// Returns 1 over the kernel's sum so scaled weights add up to 1, or 1 when the sum is
		/// zero; e.g. {1, 2, 1} sums to 4 and gives 0.25.
		/// </summary>
		private static float CalcMatrixFactor( float[] matrix )
		{
			double m = 0;
			for ( int i = 0; i < matrix.Length; i++ )
			{
				m += matrix[ i ];
			}
			return m != 0 ? (float)( 1.0 / m ) : 1f;
		}

		/// <summary>
		/// The struct arrives as a copy, but its arrays are references, so the scaling changes the
		/// caller's arrays in place.
		/// </summary>
		private static void AutoCalcFactor( FastConvolutionMatrix convolutionMatrix, bool autocalculate )
		{
			if ( !autocalculate )
				return;
			float factor = CalcMatrixFactor( convolutionMatrix.VerticalMatrixArray );
			for ( int i = 0; i < convolutionMatrix.VerticalMatrixArray.Length; i++ )
			{
				convolutionMatrix.VerticalMatrixArray[ i ] = convolutionMatrix.VerticalMatrixArray[ i ] * factor;
			}
			factor = CalcMatrixFactor( convolutionMatrix.HorizontalMatrixArray );
			for ( int i = 0; i < convolutionMatrix.HorizontalMatrixArray.Length; i++ )
			{
				convolutionMatrix.HorizontalMatrixArray[ i ] = convolutionMatrix.HorizontalMatrixArray[ i ] * factor;
			}
		}

		/// <summary>
		/// Both slots get the same array, so it is scaled twice: after the first scaling it sums to
		/// 1 and the second factor is 1, e.g. {1, 2, 1} becomes {0.25, 0.5, 0.25} and stays so, up
		/// to rounding.
		/// </summary>
		public static FastConvolutionMatrix CreateMatrix( float[] matrixArray, int length, float bias )
		{
			return CreateMatrix( matrixArray, matrixArray, length, bias, true );
		}

		public static FastConvolutionMatrix CreateMatrix( float[] verticalArray, float[] horizontalArray, int length, float bias, bool autoCalcFactor )
		{
			FastConvolutionMatrix retVal;
			retVal.VerticalMatrixArray = verticalArray;
			retVal.HorizontalMatrixArray = horizontalArray;
			retVal.Length = length;
			retVal.Bias = bias;
			AutoCalcFactor( retVal, autoCalcFactor );
			return retVal;
		}
	}

	#endregion

	#region FastConvolutionFilter

	public abstract class FastConvolutionFilter : CommonFilteringPlugin
	{
		protected FastConvolutionFilter( PluginConfiguration configuration )
			: base( configuration )
		{
		}

		/// <summary>
		/// No copy is needed because pass one reads the target only into buffers, and pass two
		/// writes the target only after every thread has passed the barrier in Done.
		/// </summary>
		public override bool RequiresSourceCopy
		{
			get
			{
				return false;
			}
		}

		public override void PreProcess( Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs )
		{
			FastConvolutionParameters p = (FastConvolutionParameters)parameters;
			p.Initialize( processArgs, target.Bounds );
		}

		public override unsafe void Process( Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData )
		{
			FastConvolutionParameters p = (FastConvolutionParameters)parameters;

			try
			{
				FastConvolutionMatrix fm = p.Matrix;

				float[] matrixV = p.Matrix.VerticalMatrixArray;
				float[] matrixH = p.Matrix.HorizontalMatrixArray;
				Rectangle partBounds = processArgs.BoundingBox;
				Rectangle[] regionBounds = processArgs.Bounds;

				int position;
				int offset = fm.Length / 2;
				float rV, gV, rH, gH;
				float r;
				float b;

				int cW = target.Width;

				int top = target.Bounds.Top;
				int bottom = target.Bounds.Bottom;
				int left = target.Bounds.Left;
				int right = target.Bounds.Right;

				int fmlen = fm.Length;

				float[] rArray = p.rArray;
				float[] gArray = p.gArray;
				float[] bArray = p.bArray;

				float biasScale = 0f;
				// Progress step per buffered pixel, the ratio of processed to buffered pixels
				// worked out in Initialize.
				float biasStep = p.r;

				int i = 0;
				while ( i < p.regionInfoArray.Length )
				{
					Rectangle info = p.regionInfoArray[ i ];
					int top1 = 0;
					int bottom1 = 0;
					// Splits each scan's rows by thread ID. For height 10 and 3 threads, h is 3,
					// giving rows +0..2, +3..5 and +6..9, with the last thread taking the
					// remainder. Thread 0 does a scan shorter than the thread count whole, and the
					// other threads skip it.
					if ( info.Height >= processArgs.RunningThreads )
					{
						int h = info.Height / processArgs.RunningThreads;
						top1 = info.Top + h * partData.ID;
						bottom1 = partData.ID != ( processArgs.RunningThreads - 1 ) ? top1 + h : info.Bottom;
					}
					else if ( partData.ID == 0 )
					{
						top1 = info.Top;
						bottom1 = info.Bottom;
					}
					int right1 = info.Right;
					for ( int x = info.Left; x < right1; x++ )
					{
						for ( int y = top1; y < bottom1; y++ )
						{
							rV = 0;
							gV = 0;
							b = 0;

							for ( int k = 0; k < fmlen; k++ )
							{
								// Clamps the tap column to the surface so edge pixels repeat past
								// the border; only bytes 2, 1 and 0 (red, green, blue) are read.
								position = (int)Math.Min( right - 1, Math.Max( x - offset + k, left ) );
								byte* pixelPointer = target.GetPixelPointerAsByte( position, y );
								rV += *( pixelPointer + 2 ) * matrixV[ k ];
								gV += *( pixelPointer + 1 ) * matrixV[ k ];
								b += ( *( pixelPointer ) ) * matrixV[ k ];
							}

							position = y * cW + x;
							rArray[ position ] = rV;
							gArray[ position ] = gV;
							bArray[ position ] = b;
							partData.CompletedPixels = (long)( ( biasScale += biasStep ) / 2 );
						}
					}
					i++;
				}

				// The column pass reads buffered rows up to offset above and below this thread's
				// part, which other threads may have computed, so no thread goes on until all have
				// stored theirs.
				p.Done( partData.ID );
				
				// Pass one and pass two together count twice the processed area, and halving maps
				// this back. E.g. a 100×100 bound with offset 1 buffers 100×102 pixels at r≈0.98,
				// so pass one reaches 10000 and reports 5000. Pass two lifts the count to 20000
				// and reports 10000.
				long complPix = (long)biasScale;

				for ( int i1 = 0; i1 < regionBounds.Length; i1++ )
				{
					Rectangle bounds = regionBounds[ i1 ];
					int bott = partData.PartBottom[ i1 ];
					for ( int x = bounds.Left; x < bounds.Right; x++ )
					{
						for ( int y = partData.PartTop[ i1 ]; y < bott; y++ )
						{
							rH = 0;
							gH = 0;
							r = 0;

							for ( int k = 0; k < fmlen; k++ )
							{
								// Clamps the tap row to the surface; the sum plus Bias is clamped
								// to 0..255 before each byte is written, and alpha is left
								// unchanged.
								position = (int)Math.Min( bottom - 1, Math.Max( y - offset + k, top ) ) * cW + x;
								rH += rArray[ position ] * matrixH[ k ];
								gH += gArray[ position ] * matrixH[ k ];
								r += bArray[ position ] * matrixH[ k ];
							}
							byte* pixelPointer = target.GetPixelPointerAsByte( x, y );
							*( pixelPointer + 2 ) = (byte)( Math.Min( Math.Max( rH + fm.Bias, 0 ), 255 ) );
							*( pixelPointer + 1 ) = (byte)( Math.Min( Math.Max( gH + fm.Bias, 0 ), 255 ) );
							*pixelPointer = (byte)( Math.Min( Math.Max( r + fm.Bias, 0 ), 255 ) );
							partData.CompletedPixels = (++complPix) / 2;
						}
					}
				}
			}
			catch
			{
				// Sets the event so threads blocked in Done are not left waiting, then rethrows.
				p.DoneWithError();
				throw;
			}
		}

		public override void PostProcess( Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs )
		{
			( (FastConvolutionParameters)parameters ).Terminate();
		}

		public override string Author
		{
			get
			{
				return "Example Imaging Corporation";
			}
		}

		public override string WebSite
		{
			get
			{
				return "http://www.imaging.example";
			}
		}
	}

	#endregion

	#region FastConvolutionParameters

	public abstract class FastConvolutionParameters : PluginParameters
	{
		#region Variables

		private object _syncRoot = new object();
		private FastConvolutionMatrix _matrix;
		private ManualResetEvent _mre = new ManualResetEvent( false );
		private bool[] doneArray;
		private int processorCount;
		private Region allRegion;

		internal float[] rArray;
		internal float[] gArray;
		internal float[] bArray;
		internal Rectangle[] regionInfoArray;
		internal float r;

		#endregion

		public FastConvolutionParameters( FastConvolutionMatrix matrix ) :
			base()
		{
			this._matrix = matrix;
		}

		public FastConvolutionMatrix Matrix
		{
			get
			{
				return _matrix;
			}
		}

		internal void Initialize( ProcessArguments raa, Rectangle surf )
		{
			int area = surf.Width * surf.Height;
			processorCount = raa.RunningThreads;
			_mre.Reset();
			doneArray = new bool[ processorCount ];

			rArray = new float[ area ];
			gArray = new float[ area ];
			bArray = new float[ area ];
			int offset = _matrix.Length / 2;
			allRegion = new Region();
			allRegion.MakeEmpty();
			int regionArea = 0;
			for ( int i = 0; i < raa.Bounds.Length; i++ )
			{
				Rectangle bounds = raa.Bounds[ i ];
				regionArea += bounds.Width * bounds.Height;
				// Widens each bound by offset rows above and below, clipped to the surface,
				// because the column pass needs those rows pre-filtered; the union merges
				// overlapping bounds.
				allRegion.Union( Rectangle.FromLTRB( bounds.Left, Math.Max( bounds.Top - offset, surf.Top ), bounds.Right, Math.Min( bounds.Bottom + offset, surf.Bottom ) ) );
			}
			allRegion.Intersect( surf );
			// Breaks the union into non-overlapping rectangles, whose total area is the number of
			// pixels pass one buffers.
			RectangleF[] rs = allRegion.GetRegionScans( new Matrix() );
			Rectangle[] regionInfoArray = new Rectangle[ rs.Length ];
			int actRegion = 0;
			for ( int i = 0; i < rs.Length; i++ )
			{
				regionInfoArray[ i ] = new Rectangle( (int)rs[ i ].X, (int)rs[ i ].Y, (int)rs[ i ].Width, (int)rs[ i ].Height );
				actRegion += regionInfoArray[ i ].Width * regionInfoArray[ i ].Height;
			}
			this.r = (float)regionArea / (float)actRegion;
			this.regionInfoArray = regionInfoArray;
		}

		/// <summary>
		/// The last thread to report sets the manual-reset event, which stays set and frees every
		/// waiter, and the others block until then. Initialize's Reset re-arms it for the next run.
		/// </summary>
		internal void Done( int threadId )
		{
			doneArray[ threadId ] = true;
			bool allDone = true;
			lock ( _syncRoot )
			{
				for ( int i = 0; i < processorCount; i++ )
				{
					if ( !doneArray[ i ] )
					{
						allDone = false;
						break;
					}
				}
			}
			if ( allDone )
				_mre.Set();
			else _mre.WaitOne();
		}

		internal void DoneWithError()
		{
			_mre.Set();
		}

		internal void Terminate()
		{
			_mre.Set();
			rArray = null;
			gArray = null;
			bArray = null;
		}
	}

	#endregion
}
