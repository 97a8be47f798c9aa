using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Defines a set of parameters that will be passed to the Process method.
	/// </summary>
	/// <remarks>
	/// Make sure that the class is marked as public.
	/// </remarks>
	public sealed class AutoLevelsParameters : PluginParameters
	{
	    #region Private fields
		private byte softening;
		private byte strength = 255;
		#endregion

		/// <summary>
		/// PreProcess clamps radius to 8–128.
		/// </summary>
		public AutoLevelsParameters(byte strength, byte radius)
		{
		    this.strength = strength;
		    this.softening = radius;
		}
		
		/// <summary>
		/// This is the level curve indexed by intensity. PreProcess fills it and replaces this
		/// array, and Process reads it.
		/// </summary>
		internal long[] values = new long[256];

	    #region Public properties
	    public byte Strength
	    {
	        get {return strength;}
	    }
	    
	    public byte Softening
	    {
	        get {return softening;}
        }
	    #endregion
	}
}
