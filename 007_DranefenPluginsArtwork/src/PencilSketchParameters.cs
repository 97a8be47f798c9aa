/*
 * Immutable holder for the single byte detail level that the pencil-sketch plugin reads when
 * deciding whether to add contrast.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    public class PencilSketchParameters : PluginParameters
    {
        private byte detailLevel;

        public PencilSketchParameters(byte detailLevel)
        {
            this.detailLevel = detailLevel;
        }

        public byte DetailLevel
        {
            get { return detailLevel; }
        }
    }
}
