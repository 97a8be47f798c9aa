/*
 * Registers a median filter under the RemoveNoise key that runs with the fixed
 * MedianParameters(1). Default and preview both return that value, and the settings dialog is an
 * EmptyFilterSettings, so no value is offered for the user to change.
 */
namespace Dranefen.Plugins.Filtering
{
    using System.Runtime.InteropServices;
    using PluginsInterface;
    using PluginsInterface.Filtering;

    [Key("RemoveNoise")]
    [Guid("cca5b331-355e-41fa-9a36-67f32accb8d8")]
    public sealed class RemoveNoiseFilter : MedianFilter
    {
        /// <summary>
        /// A new instance is returned on each read.
        /// </summary>
        public override PluginParameters DefaultParameters
        {
            get { return new MedianParameters(1); }
        }

        public override string Type
        {
            get { return ap.cv(173319622); }
        }

        public override string Title
        {
            get { return ap.cv(173325654); }
        }

        public override string Description
        {
            get { return ap.cv(173325733); }
        }

        public override string Category
        {
            get { return ap.cv(173319668); }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new EmptyFilterSettings();
        }

        public override PluginParameters PreviewParameters
        {
            get { return new MedianParameters(1); }
        }
    }
}
