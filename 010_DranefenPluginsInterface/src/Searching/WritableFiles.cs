/*
 * Defines the objects a search passes around for one file. ExaminedFile wraps a path in a
 * FilenameBuilder and holds an optional stream and bitmap that Dispose releases. The
 * event-argument and item classes carry the file, the reporting plugin and the exception when a
 * search or an analysis fails. The static TotalTrials value is shared by every ExaminedFile.
 */
using System;

using Dranefen.General ;

namespace Dranefen.PluginsInterface.Searching
{
	public sealed class ExaminedFile : IDisposable
	{
		public ExaminedFile( string path )
		{
			filename = new FilenameBuilder( path ) ;
		}

		System.IO.FileStream stream = null ;
		FilenameBuilder filename = null ;
		System.Drawing.Bitmap defaultImage = null ;

		int trial = 0 ;
		int generalDepth = 0 ;

		private static int totalTrials = 1 ;

		public FilenameBuilder Filename
		{ get { return filename ; } }

		public static int TotalTrials
		{
			get { return totalTrials ; }
			// Clamps to the range 1 to 10: 0 becomes 1, 25 becomes 10, and 4 stays 4.
			set { totalTrials = Math.Min( Math.Max( value, 1 ), 10 ) ;  }
		}

		/// <summary>
		/// Resets both counters to zero and releases the stream and the bitmap; the fields are set
		/// to null afterwards, so a second call finds nothing left to close.
		/// </summary>
		public void Dispose()
		{
			trial        = 0 ;
			generalDepth = 0 ;
			if ( stream != null )
			{
				stream.Close() ;
			}
			stream = null ;
			if ( defaultImage != null )
			{
				defaultImage.Dispose() ;
				defaultImage = null ;
			}
		}
	}

	public sealed class FailedFileSearchEventArgs : SearchResultEventArgs
	{
		private SearchingPluginBase plugin ;
		private Exception receivedException ;

		public FailedFileSearchEventArgs( SearchingPluginBase sourcePlugin
										, ExaminedFile currentFile
										, Exception failureException )
			: base( currentFile )
		{
			plugin            = sourcePlugin ;
			receivedException = failureException ;
		}

		public SearchingPluginBase SourcePlugin
		{
			get { return plugin ; }
		}

		public Exception FailureException
		{
			get { return receivedException ; }
		}
	}

	public sealed class FailedSearchEventArgs : EventArgs
	{
		private Exception receivedException ;

		public FailedSearchEventArgs( Exception e )
		{
			SetException( e ) ;
		}

		private void SetException( Exception e )
		{
			receivedException = e ;
		}

		public Exception Exception
		{
			get { return receivedException ; }
		}
	}

	public sealed class FailedToAnalyzeItem
	{
		private SearchingPluginBase plugin ;
		private ExaminedFile        file ;
		private Exception           receivedException ;

		public FailedToAnalyzeItem( ExaminedFile file
								  , SearchingPluginBase sourcePlugin
								  , Exception failureException )
		{
			plugin            = sourcePlugin ;
			this.file         = file ;
			receivedException = failureException ;
		}

		public Exception FailureException
		{
			get { return receivedException ; }
		}

		public ExaminedFile Filename
		{
			get { return file ; }
		}

		public SearchingPluginBase SourcePlugin
		{
			get { return plugin ; }
		}
	}
}
