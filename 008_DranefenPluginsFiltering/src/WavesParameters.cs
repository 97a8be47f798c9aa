/*
 * Holds immutable settings for the waves distortion: a wave count, a pixel amplitude and a
 * reversal flag for each axis, plus the colour used where the displaced source point lies outside
 * the image. Scale builds a new instance with both amplitudes resized and every other setting
 * kept.
 */
using System;
using System.Drawing;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    public sealed class WavesParameters : PluginParameters, IParameterScalable
    {
        private Color fillColor;
        private int hortzWaves;
        private int vertWaves;
        private int hortzAmplitude;
        private int vertAmplitude;
        private bool reverseHortz;
        private bool reverseVert;

        /// <summary>
        /// Positional callers must pass all horizontal settings, then all vertical ones, then the
        /// fill colour.
        /// </summary>
        public WavesParameters(int hortzWaves, int hortzAmplitude, bool reverseHortz,
                               int vertWaves, int vertAmplitude, bool reverseVert, Color fillColor)
        {
            this.fillColor = fillColor;
            this.hortzWaves = hortzWaves;
            this.hortzAmplitude = hortzAmplitude;
            this.reverseHortz = reverseHortz;
            this.vertWaves = vertWaves;
            this.vertAmplitude = vertAmplitude;
            this.reverseVert = reverseVert;
        }


        public Color FillColor
        {
            get { return fillColor; }
        }
 
        public int HortzWaves
        {
            get { return hortzWaves; }
        }

        public int VertWaves
        {
            get { return vertWaves; }
        }

        public int HortzAmplitude
        {
            get { return hortzAmplitude; }
        }

        public int VertAmplitude
        {
            get { return vertAmplitude; }
        }

        public bool ReverseHortz
        {
            get { return reverseHortz; }
        }

        public bool ReverseVert
        {
            get { return reverseVert; }
        }


        /// <summary>
        /// Each amplitude is multiplied by ratio, rounded and clamped to 1..512. For example,
        /// amplitude 4 at ratio 0.1 rounds to 0 and becomes 1, and at ratio 200 gives 800 and
        /// becomes 512. Wave counts stay as they are because Process spreads them over the whole
        /// width or height.
        /// </summary>
        public PluginParameters Scale(double ratio)
        {
            return new WavesParameters(hortzWaves,
                (int)Math.Max(Math.Min(Math.Round(hortzAmplitude * ratio), 0x200), 1),
                reverseHortz,
                vertWaves,
                (int)Math.Max(Math.Min(Math.Round(vertAmplitude * ratio), 0x200), 1),
                reverseVert,
                fillColor);
        }
    }
}
