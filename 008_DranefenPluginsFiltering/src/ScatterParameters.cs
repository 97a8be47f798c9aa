using System;
using System.Xml.Serialization;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Parameters of Scatter filter
    /// </summary>
    public sealed class ScatterParameters : PluginParameters, IParameterScalable
    {
        private int range;
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of ScatterParameters class
        /// </summary>
        public ScatterParameters(int range)
        {
            // The range is stored as given, with no checks; only Scale clamps it.
            this.range = range;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Max scatter range
        /// </summary>
        public int Range
        {
            get { return range; }
        }
        #endregion

        #region IParameterScalable Members

        public PluginParameters Scale(double ratio)
        {
            // Rounds and clamps the result to 1 to 128. Range 20 at ratio 0.1 gives 2, at ratio 10
            // gives 128, and range 5 at ratio 0.05 gives 1.
            return new ScatterParameters((int)Math.Max(Math.Min(Math.Round(this.Range * ratio), 128), 1));
        }

        #endregion
    }
}
