namespace Dranefen.Imaging
{
	/// <summary>
	/// Stores blending informations for a buffer.
	/// </summary>
	public class BlendingParameters
	{
		/// <summary>
		/// Both fields are set only in the constructor and exposed read-only, so an instance cannot
		/// change after creation.
		/// </summary>
		private BlendingHandler _blender;
		private double _factor;

		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="blender">Blender which will be used during blending.</param>
		/// <param name="factor">Factor which will be used during blending.</param>
		public BlendingParameters(BlendingHandler blender, double factor)
		{
			// The blender is stored without a null check.
			_blender = blender;
			_factor = factor;
		}

		/// <summary>
		/// Creates new instance of the class with the factor 1.
		/// </summary>
		/// <param name="blender">Blender which will be used during blending.</param>
		public BlendingParameters(BlendingHandler blender)
			: this(blender, 1)
		{
		}

		/// <summary>
		/// Blender which will be used during blending.
		/// </summary>
		public BlendingHandler Blender
		{
			get
			{
				return _blender;
			}
		}

		/// <summary>
		/// Factor which will be used during blending.
		/// </summary>
		public double Factor
		{
			get
			{
				return _factor;
			}
		}
	}
}
