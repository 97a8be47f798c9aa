/*
 * Holds the per-channel posterize level counts and a byte lookup table for each channel. The
 * counts are fixed in the constructor through private setters. The tables start as null and can be
 * assigned only by code in the same assembly, through the internal setters.
 */
using Dranefen.PluginsInterface;


namespace Dranefen.Plugins.Filtering {
    public sealed class PosterizeParameters : PluginParameters {

        /// <summary>
        /// Level counts in the blue, green, red order that the settings and the preview pass.
        /// </summary>
        public PosterizeParameters(byte blueLevels, byte greenLevels, byte redLevels) {
            // Each setter touches only its own field, so this call order does not change the
            // result.
            SetBlueLevels(blueLevels);
            SetGreenLevels(greenLevels);
            SetRedLevels(redLevels);
            }

        /// <summary>
        /// A byte bounds each count to 0–255, and the setters store any value unchecked, including
        /// 0 and 1.
        /// </summary>
        private byte redLevels;
        public byte RedLevels {
            get { return redLevels; }
            }
        void SetRedLevels(byte value) {
            redLevels = value;
            }
        
        private byte greenLevels;
        public byte GreenLevels {
            get { return greenLevels; }
            }
        void SetGreenLevels(byte value) {
            greenLevels = value;
            }
        
        private byte blueLevels;
        public byte BlueLevels {
            get { return blueLevels; }
            }
        void SetBlueLevels(byte value) {
            blueLevels = value;
            }

        /// <summary>
        /// Stays null until SetRedLookupTable runs, and the getter hands out the stored array
        /// itself.
        /// </summary>
        private byte[] redLookupTable;
        public byte[] RedLookupTable {
            get { return redLookupTable; }
            }
        /// <summary>
        /// Stores the reference as given, without copying, so later changes to that array show
        /// through RedLookupTable.
        /// </summary>
        internal void SetRedLookupTable(byte[] value) {
            redLookupTable = value;
            }
        
        private byte[] greenLookupTable;
        public byte[] GreenLookupTable {
            get { return greenLookupTable; }
            }
        internal void SetGreenLookupTable(byte[] value) {
            greenLookupTable = value;
            }
        
        private byte[] blueLookupTable;
        public byte[] BlueLookupTable {
            get { return blueLookupTable; }
            }
        internal void SetBlueLookupTable(byte[] value) {
            blueLookupTable = value;
            }
        }
    }
