using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Defines a set of parameters that will be passed to the Process method.
	/// </summary>
	/// <remarks>
	/// Make sure that the class is marked as public.
	/// </remarks>
	public sealed class BlackAndWhiteParameters : ColorFilterParameters
	{
	    #region Constructors
	    
		#region BlackAndWhiteParameters
		/// <summary>
		/// PreProcess fills the 256-float table. A threshold of -1 makes it use the image's mean
		/// intensity, and contrast sets the slope of its arctangent curve.
		/// </summary>
		public BlackAndWhiteParameters(int whiteThreshold, float contrast) : base(new float[256])
		{
		    this.whiteThreshold = whiteThreshold;
		    this.contrast = contrast;
		}
		#endregion
	    
	    #endregion

        #region Private fields
		private int whiteThreshold;
		private float contrast;
		#endregion

        #region Public properties
	    public int WhiteThreshold
	    {
	      get {return whiteThreshold;}
	    }
	    
	    public float Contrast
	    {
	      get {return contrast;}
	    }
	    #endregion
	}
}
