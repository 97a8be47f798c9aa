using System.Collections.Generic;
using System.Drawing;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner {
	/// <summary>
	/// What one auto-designer run shares between its pages and layers: the plugin and its
	/// parameters, the page being drawn with its canvas, and the bitmaps of the finished pages.
	/// </summary>
	internal sealed class MasterProcessParameters {
		private AutoDesignerPluginBase plugin;
		private PluginParameters parameters;
		private int pagesCount;
		private ProcessParameters process;
		private Graphics mainCanvas;
		private Bitmap tempSurface;
		private Page page;
		private Dictionary<Page, Bitmap> drawings = new Dictionary<Page, Bitmap>();

		public AutoDesignerPluginBase Plugin {
			get { return plugin; }
			set { plugin = value; }
		}

		public PluginParameters Parameters {
			get { return parameters; }
			set { parameters = value; }
		}

		public int PagesCount {
			get { return pagesCount; }
			set { pagesCount = value; }
		}

		public ProcessParameters Process {
			get { return process; }
			set { process = value; }
		}

		/// <summary>
		/// Draws on TempSurface, the bitmap of the page being drawn.
		/// </summary>
		public Graphics MainCanvas {
			get { return mainCanvas; }
			set { mainCanvas = value; }
		}

		public Bitmap TempSurface {
			get { return tempSurface; }
			set { tempSurface = value; }
		}

		public Page Page {
			get { return page; }
			set { page = value; }
		}

		public Dictionary<Page, Bitmap> Drawings {
			get { return drawings; }
		}
	}
}
