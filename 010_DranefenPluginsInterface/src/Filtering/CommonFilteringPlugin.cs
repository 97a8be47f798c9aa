/*
 * Fixes the FilteringPluginBase answers for plug-ins that need no parameters: region filtering is
 * supported but optional, work may run on several threads, the source need not be copied, and
 * there is no preview image, preview parameters or default parameters.
 */
namespace Dranefen.PluginsInterface.Filtering
{
	public abstract class CommonFilteringPlugin : FilteringPluginBase
	{
		protected CommonFilteringPlugin(PluginConfiguration configuration) : base(configuration)
		{
		}

		#region FilteringPluginBase Members

		public override bool SupportsRegionFiltering
		{
			get
			{
				return true;
			}
		}

		public override bool RequiresRegion
		{
			get
			{
				return false;
			}
		}

		public override bool Browsable
		{
			get
			{
				return true;
			}
		}

		public override bool MultiThreaded
		{
			get
			{
				return true;
			}
		}

		public override bool RequiresSourceCopy
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A new editor is built on each call, and it only shows a label saying that no parameters
		/// are needed.
		/// </summary>
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new EmptyFilterSettings();
		}

		public override PreviewImageTypes PreviewImageType
		{
			get
			{
				return PreviewImageTypes.NotAvailable;
			}
		}

		public override System.Drawing.Bitmap PreviewImage
		{
			get
			{
				return null;
			}
		}

		public override PluginParameters PreviewParameters
		{
			get
			{
				return null;
			}
		}

		public override PluginParameters DefaultParameters
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// The processing hooks, Initialize and Dispose do nothing here, so derived classes
		/// override them only when they need setup or cleanup.
		/// </summary>
		public override void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
		{
		}

		public override void PostProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
		{
		}

		public override void Initialize()
		{
		}

		public override void Dispose()
		{
		}
		#endregion
	}
}
