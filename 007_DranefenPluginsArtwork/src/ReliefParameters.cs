/*
 * Read-only holder for the relief artwork's two settings, a thickness and a depth factor, each a
 * byte fixed by the constructor.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    //-----------------------------------------------------------------------------------
    // Parameters for the Relief Artwork
    //-----------------------------------------------------------------------------------
    public class ReliefParameters : PluginParameters
    {
        private byte thickness;
        private byte depthFactor;

        /// <summary>
        /// ReliefSettings fills this from bars ranging 1–25 and 1–8, so both values fit in a byte.
        /// </summary>
        public ReliefParameters(byte thickness, byte depthFactor)
        {
            this.thickness = thickness;
            this.depthFactor = depthFactor;
        }

        public byte Thickness
        {
            get { return thickness; }
        }

        public byte DepthFactor
        {
            get { return depthFactor; }
        }
    }
}
