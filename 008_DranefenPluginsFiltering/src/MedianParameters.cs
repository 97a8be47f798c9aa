using System;

using Dranefen.PluginsInterface;


namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Statistical median parameters
    /// </summary>
    public sealed class MedianParameters : PluginParameters, IParameterScalable
    {
		private int radius;
		private float strength;
		
		/// <summary>
		/// The radius of the filter
		/// </summary>
		public int Radius
		{
			get { return radius; }
		}

		/// <summary>
		/// The strength of the filter
		/// </summary>
		public float Strength
		{
			get { return strength; }
		}

		// Full strength: the median replaces the pixel.
		public MedianParameters( int radius ) : this( radius, 1f )
		{
		}

		public MedianParameters( int radius, float strength )
		{
			this.radius		= radius;
			this.strength	= strength;
		}

		// Scale filter parameters
		public PluginParameters Scale( double ratio )
		{
			// Radius is rounded with halves to even, then clamped to 1..128. Radius 10 at ratio
			// 0.25 gives 2; at 0.05 it gives 1. Strength is kept.
			int	newRadius = (int) Math.Max( Math.Min( Math.Round( radius * ratio ), 128 ), 1 );
			return new MedianParameters( newRadius, strength );
		}
    }
}
