/*
 * Unchangeable bundle of template-wide values: a surface size, print settings, and separate ratios
 * for web and printer surfaces, all set by the constructor and exposed read-only.
 */
using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Global Parameters for Templates 
	/// </summary>
	public sealed class TemplateGlobalParameters
	{
		private Size _surfaceSize;
		/// <summary>
		/// Both ratios are stored as given, without range checks, and nothing here applies them to
		/// the surface size.
		/// </summary>
		private double _webSurfaceSizeRatio;
		private double _printerSurfaceSizeRatio;
		private PrintSettings _printSettings;

		public TemplateGlobalParameters(Size surfaceSize, PrintSettings printSettings, double webSurfaceSizeRatio, double printerSurfaceSizeRatio)
		{
			_surfaceSize = surfaceSize;
			_printSettings = printSettings;
			_webSurfaceSizeRatio = webSurfaceSizeRatio;
			_printerSurfaceSizeRatio = printerSurfaceSizeRatio;
		}

		public Size SurfaceSize
		{
			get { return _surfaceSize; }
		}

		public double WebSurfaceSizeRatio
		{
			get { return _webSurfaceSizeRatio; }
		}

		public double PrinterSurfaceSizeRatio
		{
			get { return _printerSurfaceSizeRatio; }
		}

		/// <summary>
		/// The getter is named PrintSetting, in the singular, unlike its field and type.
		/// </summary>
		public PrintSettings PrintSetting
		{
			get { return _printSettings; }
		}
	}
}
