using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Automatic brightness by limit plug-in.
	/// </summary>
	public sealed class AutoBrightnessParameters : PluginParameters {

		/// <summary>
		/// Holds the sensitivity: the fraction of the average per-bin pixel count that a histogram
		/// bin must exceed to set a limit.
		/// </summary>
		private float _limit;
		private byte _maxLimit;
		/// <summary>
		/// Until PreProcess sets them, the minimum limit stays 255 and the maximum 0.
		/// </summary>
		private byte _minLimit = 255;

		/// <summary>
		/// Automatically creates new instance of plug-in paramters.
		/// </summary>
		/// <param name="sensitivity">Sensitivity of white-black determination (minimum black level).</param>
		public AutoBrightnessParameters(float sensitivity) {
			this._limit = sensitivity;
		}

		/// <summary>
		/// Gets the level of sensitivity.
		/// </summary>
		public float Sensitivity {
			get { return _limit; }
		}

		internal byte GetMinLimit() {
			return _minLimit;
		}
		internal void SetMinLimit(byte val) {
			this._minLimit = val;
		}
		internal byte GetMaxLimit() {
			return _maxLimit;
		}
		internal void SetMaxLimit(byte val) {
			this._maxLimit = val;
		}
	}
}
