using System;
using Dranefen.General;

namespace Dranefen.PluginsInterface
{
	public class PluginConfiguration : Configuration
	{
		// Named after the derived type, like the base class's parameterless configuration.
		public PluginConfiguration()
		{
		}

		// The file is kept in the "Plug-Ins" folder below the configuration root, as
		// RootConfigurationPath names it.
		public PluginConfiguration(string name)
			: base(string.Format(@"{0}\{1}", "Plug-Ins", name))
		{
		}

		#region Configuration

	
		public override void LoadDefaults()
		{
			base.LoadDefaults();

			// Only a default; a stored value for "Enabled" takes precedence over it.
			Parameters.SetDefaultParameter("Enabled", Boolean.TrueString);
		}

		#endregion

		/// <summary>
		/// Gets a value indicating whether the plug-in is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				// Boolean.Parse throws if the stored text is not "True" or "False" (case ignored).
				return Boolean.Parse(Parameters.GetParameter("Enabled"));
			}

			set
			{
				bool swc = Parameters.SetParameter("Enabled", value.ToString());
			}
		}

		/// <summary>
		/// Gets the root configuration path.
		/// </summary>
		public static new string RootConfigurationPath
		{
			get
			{
				// Hides the base path and adds a "Plug-Ins" folder below it; static, so the member
				// chosen depends on the declared type.
				return string.Format(@"{0}\{1}", Configuration.RootConfigurationPath, "Plug-Ins");
			}
		}
	}
}
