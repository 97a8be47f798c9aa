namespace Dranefen.PluginsInterface
{
	/// <summary>
	/// Represents a set of direct parameter values for a plug-in.
	/// </summary>
	public abstract class PluginParameters
	{
		/// <summary>
		/// Converts a set of generic parameters into plug-in parameters.
		/// </summary>
		/// <param name="plugin">The plug-in that this parameters will be used for.</param>
		/// <param name="parameters">The generic parameters to convert.</param>
		/// <returns>The resulting plug-in parameters.</returns>
		public static PluginParameters FromGenericForm(IGenericPlugin plugin, GenericParameters parameters)
		{
			// The conversion is left to the plug-in; a null plug-in throws here.
			return plugin.ConvertGenericParameters(parameters);
		}
	}
}
