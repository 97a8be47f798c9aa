/*
 * Unchangeable print options covering orientation, DPI and paper size, with a shared Default of
 * portrait, DpiSettings of 300 and 300, and Letter paper.
 */
using System.Drawing.Printing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	public sealed class PrintSettings
	{
		/// <summary>
		/// PaperSize measures in hundredths of an inch, so 850 by 1100 is 8.5 by 11 inches.
		/// </summary>
		public static readonly PrintSettings Default = new PrintSettings(false, new DpiSettings(300f, 300f), new PaperSize("Letter", 850, 1100));

		private bool _landscape;
		private DpiSettings _dpiSettings;
		private PaperSize _paperSize;

		public PrintSettings(bool landscape, DpiSettings dpi, PaperSize paperSize)
		{
			_landscape = landscape;
			_dpiSettings = dpi;
			_paperSize = paperSize;
		}

		public bool Landscape
		{
			get { return _landscape; }
		}

		public DpiSettings Dpi
		{
			get { return _dpiSettings; }
		}

		public PaperSize PaperSize
		{
			get { return _paperSize; }
		}

	}
}
