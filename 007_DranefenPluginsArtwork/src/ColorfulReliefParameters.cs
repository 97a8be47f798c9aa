/*
 * Holds the single thickness byte, set only in the constructor, that GenerateArtworkSteps passes
 * to its emboss step.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    public class ColorfulReliefParameters : PluginParameters
    {
        byte thickness;

        public ColorfulReliefParameters( byte thickness )
        {
            this.thickness = thickness;
        }

        public byte Thickness
        {
            get { return thickness; }
        }
    }
}
